/*
 * Reads string values and counts the subkeys or values of one registry key, chosen by a settable
 * root key (by default the local machine hive) and a subkey path beneath it (by default
 * "SOFTWARE\"). Each public method opens that subkey read-only on its own and disposes of it
 * before returning, so the settings can be changed between calls. A missing key gives null or 0.
 * Caught exceptions give the same result and show a message box only when ShowError is true.
 */
using System;
using System.Security.Permissions;
using Microsoft.Win32;
using System.Windows.Forms;

namespace BRAROVELUninstaller
{
    class RegistryReader
    {
        public class ModifyRegistry
        {
            /// <summary>
            /// The path is relative to baseRegistryKey, so setting SubKey to "SOFTWARE\Foo" with
            /// the default root opens HKLM\SOFTWARE\Foo.
            /// </summary>
            private string subKey = @"SOFTWARE\";
            private RegistryKey baseRegistryKey = Registry.LocalMachine;

            /// <summary>
            /// While false, errors are swallowed silently and callers see only null or 0.
            /// </summary>
            private bool showError = false;
            public bool ShowError { get { return showError; } set { showError = value; } }
            public string SubKey { get { return subKey; } set { subKey = value; } }
            public RegistryKey BaseRegistryKey { get { return baseRegistryKey; } set { baseRegistryKey = value; } }

            /// <summary>
            /// The value name is upper-cased before lookup, so Read("Version") asks for "VERSION".
            /// A value that exists but is not a string fails the cast, and the catch returns null.
            /// </summary>
            public string Read(string KeyName)
            {
                // Opening the registry key
                RegistryKey rk = baseRegistryKey;
                // Open a subKey as read-only
                RegistryKey sk1 = rk.OpenSubKey(subKey);
                // If the RegistrySubKey doesn't exist -> (null)
                if (sk1 == null)
                {
                    return null;
                }
                else
                {
                    // Only GetValue is guarded; exceptions thrown while opening the subkey above
                    // reach the caller.
                    try
                    {
                        // If the RegistryKey exists I get its value
                        // or null is returned.
                        using (sk1) return (string)sk1.GetValue(KeyName.ToUpper());
                    }
                    catch (Exception e)
                    {
                        ShowErrorMessage(e, "Reading registry " + KeyName.ToUpper());
                        return null;
                    }
                }
            }

            /// <summary>
            /// Unlike Read, the whole call including OpenSubKey is inside the try.
            /// </summary>
            public int SubKeyCount()
            {
                try
                {
                    // Opening the registry Key
                    RegistryKey rk = baseRegistryKey;
                    // Open a subKey as read-only
                    RegistryKey sk1 = rk.OpenSubKey(subKey);
                    // If the RegistryKey actually exists
                    if (sk1 != null)
                    {
                        using (sk1) return sk1.SubKeyCount;
                    }
                    else
                    {
                        // A missing key and an existing key without subkeys both return 0, so
                        // callers cannot tell them apart.
                        return 0;
                    }
                }
                catch (Exception e)
                {
                    ShowErrorMessage(e, "Retriving subkeys of " + subKey);
                    return 0;
                }

            }

            public int ValueCount()
            {
                try
                {
                    // Opening the registry Key
                    RegistryKey rk = baseRegistryKey;
                    // Open a subKey as read-only
                    RegistryKey sk1 = rk.OpenSubKey(subKey);
                    // If the RegistryKey actually exists
                    if (sk1 != null)
                    {
                        // This counts named values under the key, not its subkeys.
                        using (sk1) return sk1.ValueCount;
                    }
                    else
                    {
                        return 0;
                    }
                }
                catch (Exception e)
                {
                    ShowErrorMessage(e, "Retrieving keys of " + subKey);
                    return 0;
                }

            }

            /// <summary>
            /// The exception message is the dialog body and Title is its caption.
            /// </summary>
            private void ShowErrorMessage(Exception e, string Title)
            {
                if (showError == true)
                    MessageBox.Show(e.Message,
                        Title
                        , MessageBoxButtons.OK
                        , MessageBoxIcon.Error);
            }

        }
    }
}
