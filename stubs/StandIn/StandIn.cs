// Stand-in for MPrinter itself and for the setup tool's unins000.exe, the programs that the two
// launchers start and this repo does not hold. It prints its own file name, its working folder
// and each argument it got, one a line.
using System;
using System.IO;

internal static class StandIn
{
    static void Main(string[] args)
    {
        Console.WriteLine(Path.GetFileName(typeof(StandIn).Assembly.Location));
        Console.WriteLine(Environment.CurrentDirectory);
        foreach (string arg in args)
        {
            Console.WriteLine(arg);
        }
    }
}
