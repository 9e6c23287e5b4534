/*
 * Removes an installed application in three guarded stages: it ends any running processes with the
 * given name, runs the uninstall program silently, then deletes the install folder and the desktop
 * folders. Each stage has its own try/catch that writes the exception to the console, so a failure
 * in one stage does not stop the next. The install folder comes first from a Path value read
 * through RegSettings under the current user's registry, then from the 32-bit Program Files
 * folder, then from plain Program Files. GetOsInfo builds a readable Windows name and gets the bit
 * width from GetOsArchitecture.
 */
using System;
using System.IO;
using System.Diagnostics;
using System.Windows.Forms;
using WebAuthentication;
namespace BRAROVELUninstaller
{
    class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            //Adding this code just to be sure that our application is closed while uninstalling
            try
            {
                // GetProcessesByName matches the name without the .exe extension; an empty array
                // just means there is nothing to kill.
                Process[] ps = Process.GetProcessesByName("PelreNo");
                foreach (Process p in ps)
                    p.Kill();
            }
            catch (Exception exception)
            {
                Console.Write(exception.ToString());
            }

            //Now, Run silent innouninstaller

            try
            {
                RegSettings r = new RegSettings("ZALROZA_BRAROVEL");
                // The indexer returns null when the value is missing or reading fails; null joined
                // to a string gives a path with no folder part, so File.Exists fails and the
                // Program Files searches run instead.
                object installFolder = r["Path"];
                string exepath = installFolder + @"\unins000.exe";
                // WaitForExit blocks until the uninstaller ends, so the folder delete below does
                // not run while it is still removing files.
                if (File.Exists(exepath))
                    Process.Start(exepath, "/VERYSILENT /SUPPRESSMSGBOXES").WaitForExit();
                else
                {
                    // Reached only when the registry path holds no uninstaller; installFolder is
                    // replaced so the delete below targets whichever folder was tried last.
                    installFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFilesX86) + @"\BRAROVEL";
                    exepath = installFolder + @"\unins000.exe";
                    if (File.Exists(exepath))
                        Process.Start(exepath, "/VERYSILENT /SUPPRESSMSGBOXES").WaitForExit();
                    else
                    {
                        installFolder = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles) + @"\BRAROVEL";
                        exepath = installFolder + @"\unins000.exe";
                        if (File.Exists(exepath))
                            Process.Start(exepath, "/VERYSILENT /SUPPRESSMSGBOXES").WaitForExit();
                    }

                }
                // Runs whether or not an uninstaller was found, and recursive true removes
                // whatever is left; if the folder is gone the exception skips the rest of this
                // block, and the desktop folders are handled again in the next block.
                Directory.Delete(installFolder.ToString(), true);
                string userroot = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\BRAROVEL";
                if (Directory.Exists(userroot))
                {
                    // Without the recursive flag this succeeds only on an empty folder; otherwise
                    // it throws and is caught below.
                    Directory.Delete(userroot);
                }
            }
            catch (Exception exception)
            {
                Console.Write(exception.ToString());
            }

            //Remove the folder from both Desktop and Common Desktop
            try
            {
                // An exception here skips the per-user desktop deletion that follows in the same
                // block.
                string folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonDesktopDirectory) + "\\" + "BRAROVEL";
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }


                folder = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\BRAROVEL";
                if (Directory.Exists(folder))
                {
                    Directory.Delete(folder, true);
                }

                // If the recursive delete above removed this folder, this check is false and
                // nothing more happens.
                string userroot = Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory) + "\\BRAROVEL";
                if (Directory.Exists(userroot))
                {
                    Directory.Delete(userroot);
                }
            }
            catch (Exception exception)
            {
                Console.Write(exception.ToString());
            }

        }

        /// <summary>
        /// Maps Environment.OSVersion to a name such as "Windows 7 Service Pack 1 64-bit": Win32NT
        /// with major 6 and minor 1 selects "7", the service pack text is added when not empty,
        /// then the bit width. A version with no matching case, for example major 10, leaves the
        /// string empty and it is returned as is.
        /// </summary>
        static string GetOsInfo()
        {
            OperatingSystem os = Environment.OSVersion;
            Version vs = os.Version;
            string operatingSystem = "";

            if (os.Platform == PlatformID.Win32Windows)
            {
                switch (vs.Minor)
                {
                    case 0:
                        operatingSystem = "95";
                        break;
                    case 10:
                        if (vs.Build == 2222)
                            operatingSystem = "98SE";
                        else
                            operatingSystem = "98";
                        break;
                    case 90:
                        operatingSystem = "Me";
                        break;
                    default:
                        break;
                }
            }
            else if (os.Platform == PlatformID.Win32NT)
            {
                switch (vs.Major)
                {
                    case 3:
                        operatingSystem = "NT 3.51";
                        break;
                    case 4:
                        operatingSystem = "NT 4.0";
                        break;
                    case 5:
                        if (vs.Minor == 0)
                            operatingSystem = "2000";
                        else
                            operatingSystem = "XP";
                        break;
                    case 6:
                        if (vs.Minor == 0)
                            operatingSystem = "Vista";
                        else if (vs.Minor == 1)
                            operatingSystem = "7";
                        else
                            operatingSystem = vs.Minor == 2 ? "8" : "8.1";
                        break;
                    default:
                        break;
                }
            }
            //make sure we actually got something in our OS check
            //we don't want to just return " Service Pack 2" or " 32-bit"
            //that information is useless without the OS version.
            if (operatingSystem != "")
            {
                //pre-pend the OS we've figured out above
                operatingSystem = "Windows " + operatingSystem;
                //add the service pack (if there is one)
                if (os.ServicePack != "") operatingSystem += " " + os.ServicePack;
                //tell us if the OS is 32 or 64 bit
                operatingSystem += " " + GetOsArchitecture().ToString() + "-bit";
            }
            return operatingSystem;
        }

        /// <summary>
        /// Returns 32 when PROCESSOR_ARCHITECTURE is unset or its first three characters equal
        /// "x86" compared without case, and 64 for any other value such as "AMD64".
        /// </summary>
        static int GetOsArchitecture()
        {
            string pa = Environment.GetEnvironmentVariable("PROCESSOR_ARCHITECTURE");
            return (String.IsNullOrEmpty(pa) || String.Compare(pa, 0, "x86", 0, 3, true) == 0) ? 32 : 64;
        }
    }
}
