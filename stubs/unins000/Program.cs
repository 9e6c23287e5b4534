/*
 * Stand-in for unins000.exe, the installer's uninstaller that BRAROVELUninstaller starts:
 * it prints its arguments and exits.
 */
using System;

namespace unins000
{
    static class Program
    {
        static void Main(string[] args)
        {
            Console.WriteLine("unins000 " + string.Join(" ", args));
        }
    }
}
