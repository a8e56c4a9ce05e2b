using System;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

internal static class UninstallerProgram
{
    /// <summary>
    /// Windows Forms message boxes expect a single-threaded apartment.
    /// </summary>
    [STAThread]
    static void Main(string[] args)
    {
        // Any failure, including Process.Start errors, ends in an error box instead of an
        // unhandled crash.
        try
        {
            string baseDir = AppDomain.CurrentDomain.BaseDirectory;
            
            // Try to locate unins000.exe inside the 'lib' folder first
            string uninsPath = Path.Combine(baseDir, "lib", "unins000.exe");
            if (!File.Exists(uninsPath))
            {
                // Fallback to the app root folder
                uninsPath = Path.Combine(baseDir, "unins000.exe");
            }

            // When neither copy exists, uninsPath still holds the root-folder path, so the error
            // message names that location rather than the lib one.
            if (File.Exists(uninsPath))
            {
                ProcessStartInfo psi = new ProcessStartInfo
                {
                    FileName = uninsPath,
                    WorkingDirectory = Path.GetDirectoryName(uninsPath),
                    UseShellExecute = true
                };
                if (args != null && args.Length > 0)
                {
                    // An argument with a space is wrapped in quotes so that it reaches the uninstaller whole.
                    psi.Arguments = string.Join(" ", Array.ConvertAll(args, arg => arg.Contains(" ") ? "\"" + arg + "\"" : arg));
                }
                // The launcher does not wait for the uninstaller; Main returns right after
                // starting it.
                Process.Start(psi);
            }
            else
            {
                MessageBox.Show("Không tìm thấy tệp gỡ cài đặt tại:\n" + uninsPath, "MPrinter Uninstaller", MessageBoxButtons.OK, MessageBoxIcon.Error);
            }
        }
        catch (Exception ex)
        {
            MessageBox.Show("Lỗi khởi chạy Uninstaller: " + ex.Message, "MPrinter", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }
}
