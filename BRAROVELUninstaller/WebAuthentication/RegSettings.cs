/*
 * Wraps the registry key Software\<root> under HKEY_CURRENT_USER and reads and writes its values
 * through an indexer whose argument may carry a subkey path before the last backslash. Each access
 * opens the needed key, creating it when absent, through getRegKeyFromCurrentUser, uses it and
 * closes it, reusing the single rKey field. Getters and the private helpers log exceptions to the
 * console and return null, while the setters log and rethrow. It also keeps a numbered
 * recent-files list, can delete its whole root key, and registers a file extension with an open
 * command under HKEY_CLASSES_ROOT.
 */
using Microsoft.Win32;
using System;
using System.Collections;


namespace WebAuthentication
{
    public class RegSettings
    {
        /// <summary>
        /// Each member assigns this, uses it and closes it; no member relies on a key left open by
        /// another.
        /// </summary>
        RegistryKey rKey;
        string sRootName;
        public RegSettings(string Root)
        {
            // Path below HKEY_CURRENT_USER, e.g. Root "X" gives "Software\X".
            sRootName = @"Software\" + Root;

            //************** CURRENT USER ******************
            rKey = getRegKeyFromCurrentUser("");
            // Opening with an empty name creates the root key if it is missing; closing at once
            // keeps only that side effect.
            rKey.Close();
        }
        /// <param name="name">Value name, optionally preceded by a subkey path</param>
        public object this[string name]
        {
            get
            {
                // Example: "Options\Size" opens Software\<root>\Options and reads the value
                // "Size", while "Size" alone reads from the root key. A missing value gives null
                // from GetValue, and a null key from the helper throws, which the catch also turns
                // into null.
                try
                {
                    //get the SubKeyname and variable name
                    int NIndex = name.LastIndexOf(@"\");
                    rKey = this.getRegKeyFromCurrentUser(name);
                    object oRet;
                    // NIndex + 1 skips the backslash, and the length taken runs to the end of the
                    // string.
                    if (NIndex != -1)
                        oRet = rKey.GetValue(name.Substring(NIndex + 1, name.Length - NIndex - 1));
                    else
                        oRet = rKey.GetValue(name);
                    rKey.Close();
                    return oRet;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    return null;
                }
            }
            set
            {
                try
                {
                    int NIndex = name.LastIndexOf(@"\");
                    // The key comes back writable, and a missing subkey path is created first, so
                    // SetValue can write.
                    rKey = this.getRegKeyFromCurrentUser(name);
                    if (NIndex != -1)
                        rKey.SetValue(name.Substring(NIndex + 1, name.Length - NIndex - 1), value);
                    else
                        rKey.SetValue(name, value);
                    rKey.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    // Unlike the getter, write failures reach the caller after logging.
                    throw;
                }
            }
        }




        //if main key does not exist it will be created
        private RegistryKey getRegKeyFromCurrentUser(string name)
        {
            //Get Subkey name
            try
            {
                RegistryKey r;
                // Everything after the last backslash is the value name and is dropped, leaving
                // the subkey path; with no backslash the root key itself is used.
                int NIndex = name.LastIndexOf(@"\");
                if (NIndex != -1)
                    name = name.Substring(0, NIndex);
                else
                    name = "";
                // OpenSubKey with true asks for write access and returns null when the key is
                // absent, which leads to the create.
                r = Microsoft.Win32.Registry.CurrentUser.OpenSubKey(sRootName + "\\" + name, true);
                if (r == null)
                    r = Microsoft.Win32.Registry.CurrentUser.CreateSubKey(sRootName + "\\" + name);
                return r;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                // Callers then fail on the null key and handle that in their own catch blocks.
                return null;
            }
        }

        //if main key does not exist it will be created
        private RegistryKey getRegKeyFromClassesRoot(string name)
        {
            //Get Subkey name
            try
            {
                RegistryKey r;
                int NIndex = name.LastIndexOf(@"\");
                if (NIndex != -1)
                    name = name.Substring(0, NIndex);
                else
                    name = "";
                // Same steps as getRegKeyFromCurrentUser, but rooted at HKEY_CLASSES_ROOT.
                r = Microsoft.Win32.Registry.ClassesRoot.OpenSubKey(sRootName + "\\" + name, true);
                if (r == null)
                    r = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(sRootName + "\\" + name);
                return r;
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
                return null;
            }
        }

        public ArrayList RecentFiles
        {
            get
            {
                try
                {
                    ArrayList arr = new ArrayList();
                    // The trailing "\a" is stripped as a value name, so this opens or creates the
                    // "Recent Files" subkey.
                    rKey = getRegKeyFromCurrentUser("Recent Files\\a");
                    int NCount = 0;
                    string file;
                    // Reads file0, file1 and so on until the first missing number; with file0,
                    // file1 and file3 present, only two entries come back. A non-string value
                    // makes the cast throw and the getter return null.
                    while ((file = (string)this.rKey.GetValue("file" + NCount.ToString())) != null)
                    {
                        arr.Add(file);
                        NCount++;
                    }
                    rKey.Close();
                    return arr;
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    return null;
                }
            }
            set
            {
                try
                {
                    rKey = getRegKeyFromCurrentUser("");
                    // False means no exception when the subkey does not exist yet; clearing first
                    // removes old entries numbered beyond the new count.
                    rKey.DeleteSubKeyTree("Recent Files", false);
                    rKey.Close();
                    rKey = getRegKeyFromCurrentUser("Recent Files\\a");
                    int NCount = 0;
                    foreach (string file in value)
                    {
                        // Numbering from zero with no gaps matches what the getter reads back.
                        rKey.SetValue("file" + NCount.ToString(), file);
                        NCount++;
                    }
                    rKey.Close();
                }
                catch (Exception ex)
                {
                    Console.WriteLine(ex.ToString());
                    throw;
                }
            }
        }

        /// <summary>
        /// Removes Software\&lt;root&gt; with everything under it; if it does not exist,
        /// DeleteSubKeyTree throws and the exception is only logged.
        /// </summary>
        public void Delete()
        {
            try
            {
                this.rKey = Microsoft.Win32.Registry.CurrentUser;
                rKey.DeleteSubKeyTree(this.sRootName);
                rKey.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }

        /// <summary>
        /// Writes two default values: HKEY_CLASSES_ROOT\.&lt;extention&gt; names the file type, and
        /// &lt;FileType&gt;\Shell\open\command holds the quoted program path followed by "%1",
        /// which the shell replaces with the opened file. For example "txt", "MyDoc",
        /// "C:\App\a.exe" store the command "C:\App\a.exe" "%1", quotes included.
        /// </summary>
        public void SaveOpenWith(string extention, string FileType, string ApplicationPath)
        {
            try
            {
                rKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey("." + extention);
                rKey.SetValue("", FileType);
                rKey.Close();


                rKey = Microsoft.Win32.Registry.ClassesRoot.CreateSubKey(FileType + @"\Shell\open\command");
                rKey.SetValue("", "\"" + ApplicationPath + "\" \"%1\"");
                rKey.Close();
            }
            catch (Exception ex)
            {
                Console.WriteLine(ex.ToString());
            }
        }
    }
}
