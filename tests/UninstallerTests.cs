extern alias Uninstaller;
using System;
using System.Diagnostics;
using System.IO;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class UninstallerTests
    {
        [Fact]
        public void SaveOpenWithRegistersTheExtensionAndItsCommand()
        {
            var saves = new Action<string, string, string>[]
            {
                new WebAuthentication.RegSettings("PelreNoTest").SaveOpenWith,
                new Uninstaller::WebAuthentication.RegSettings("PelreNoTest").SaveOpenWith
            };
            try
            {
                foreach (var save in saves)
                {
                    save("pelretest", "PelreNoTest.File", "/opt/pelre no/PelreNo.exe");
                    using (RegistryKey extension = Registry.ClassesRoot.OpenSubKey(".pelretest"))
                        Assert.Equal("PelreNoTest.File", extension.GetValue(""));
                    using (RegistryKey command = Registry.ClassesRoot.OpenSubKey(@"PelreNoTest.File\Shell\open\command"))
                        Assert.Equal("\"/opt/pelre no/PelreNo.exe\" \"%1\"", command.GetValue(""));
                    Registry.ClassesRoot.DeleteSubKeyTree(".pelretest");
                }
            }
            finally
            {
                Registry.ClassesRoot.DeleteSubKeyTree("PelreNoTest.File", false);
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\PelreNoTest", false);
            }
        }

        [Fact]
        public void UninstallerStartsUnins000AndRemovesTheFolders()
        {
            string root = Path.Combine(Path.GetTempPath(), "uninstall" + Guid.NewGuid().ToString("N"));
            string install = Path.Combine(root, "install");
            string desktop = Path.Combine(root, "Desktop");
            Directory.CreateDirectory(install);
            Directory.CreateDirectory(Path.Combine(desktop, "BRAROVEL"));
            string bin = AppDomain.CurrentDomain.BaseDirectory;
            File.Copy(Path.Combine(bin, "unins000.exe"), Path.Combine(install, "unins000.exe"));
            using (RegistryKey key = Registry.CurrentUser.CreateSubKey(@"Software\ZALROZA_BRAROVEL"))
                key.SetValue("Path", install);
            try
            {
                var start = new ProcessStartInfo("mono", "\"" + Path.Combine(bin, "BRAROVELUninstaller.exe") + "\"")
                {
                    UseShellExecute = false,
                    RedirectStandardOutput = true
                };
                start.EnvironmentVariables["XDG_DESKTOP_DIR"] = desktop;
                start.EnvironmentVariables["MONO_IOMAP"] = "all";
                using (var process = Process.Start(start))
                {
                    process.StandardOutput.ReadToEnd();
                    Assert.True(process.WaitForExit(60000));
                }
                Assert.False(Directory.Exists(install));
                Assert.False(Directory.Exists(Path.Combine(desktop, "BRAROVEL")));
            }
            finally
            {
                Registry.CurrentUser.DeleteSubKeyTree(@"Software\ZALROZA_BRAROVEL");
                Directory.Delete(root, true);
            }
        }
    }
}
