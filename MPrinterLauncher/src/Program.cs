/*
 * Starts MPrinter from the launcher's own folder and exits without waiting for it. Main tries
 * lib\MPrinter.exe, then bin\MPrinter.exe, then MPrinter.dll in the root folder run through
 * dotnet, and the first one found wins. FormatArguments rebuilds the command-line arguments once,
 * and they are passed to whichever target starts. If no target is found, or starting fails, an
 * error box is shown.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Windows.Forms;

internal static class Program
{
    [STAThread]
    static void Main(string[] args)
    {
        try
        {
            string rootDir = AppDomain.CurrentDomain.BaseDirectory;
            string formattedArgs = FormatArguments(args);

            // 1. Tìm MPrinter.exe trong lib/ hoặc bin/
            string exePath = Path.Combine(rootDir, "lib", "MPrinter.exe");
            if (!File.Exists(exePath))
            {
                // The bin folder is checked only when lib lacks the exe, so the check below
                // decides whether either one exists.
                exePath = Path.Combine(rootDir, "bin", "MPrinter.exe");
            }

            if (File.Exists(exePath))
            {
                // UseShellExecute starts the child and returns at once, so the launcher ends while
                // MPrinter keeps running.
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = exePath,
                    WorkingDirectory = Path.GetDirectoryName(exePath) ?? rootDir,
                    UseShellExecute = true
                };
                if (!string.IsNullOrEmpty(formattedArgs))
                {
                    startInfo.Arguments = formattedArgs;
                }
                Process.Start(startInfo);
                return;
            }

            // 2. Nếu chỉ có MPrinter.dll, chạy qua dotnet
            string dllPath = Path.Combine(rootDir, "MPrinter.dll");
            if (File.Exists(dllPath))
            {
                // Uses the default install path if present, otherwise the bare name is left for
                // the system to find.
                string dotnetPath = @"C:\Program Files\dotnet\dotnet.exe";
                if (!File.Exists(dotnetPath))
                {
                    dotnetPath = "dotnet";
                }

                // The DLL path is quoted and placed first so any user arguments come after it and
                // go to MPrinter, not to dotnet.
                ProcessStartInfo startInfo = new ProcessStartInfo
                {
                    FileName = dotnetPath,
                    Arguments = "\"" + dllPath + "\"",
                    WorkingDirectory = rootDir,
                    UseShellExecute = true
                };

                if (!string.IsNullOrEmpty(formattedArgs))
                {
                    startInfo.Arguments = startInfo.Arguments + " " + formattedArgs;
                }

                Process.Start(startInfo);
                return;
            }

            MessageBox.Show("Không tìm thấy tệp MPrinter.dll hoặc lib\\MPrinter.exe tại:\n" + rootDir, "MPrinter Launcher", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
        catch (Exception ex)
        {
            // Also catches start failures, for example when dotnet cannot be found.
            MessageBox.Show("Lỗi khởi chạy MPrinter: " + ex.Message, "MPrinter", MessageBoxButtons.OK, MessageBoxIcon.Error);
        }
    }

    private static string FormatArguments(string[] args)
    {
        if (args == null || args.Length == 0)
        {
            return "";
        }

        List<string> formatted = new List<string>();
        foreach (string arg in args)
        {
            // Empty arguments are dropped instead of passed as blanks.
            if (string.IsNullOrEmpty(arg))
            {
                continue;
            }
            // For example, my file.txt becomes "my file.txt", while "my file.txt" already in
            // quotes is kept as is.
            if (arg.Contains(" ") && !arg.StartsWith("\""))
            {
                formatted.Add("\"" + arg + "\"");
            }
            else
            {
                formatted.Add(arg);
            }
        }
        return string.Join(" ", formatted.ToArray());
    }
}
