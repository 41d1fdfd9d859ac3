using System;
using Microsoft.Win32;
using Syrira.Infra.PortableLibrary.CoreExtensions;

namespace Syrira.Deployment.Wix.Setup2.SmartUninstaller.Core
{
    /// <summary>
    /// Registry reads, writes and removals over every view of a hive that
    /// SyriraRegistryFetchingServices opens (32-bit first). A read returns the first view holding
    /// the value; writes and removals go to every view. A missing key or value is skipped.
    /// </summary>
    public class SyriraFlexibleRegistryServices
    {
        public static volatile SyriraFlexibleRegistryServices Instance = new SyriraFlexibleRegistryServices();

        /// <summary>
        /// Per-machine Windows Installer registrations (products and their components).
        /// </summary>
        const string InstallerUserData = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Installer\UserData\S-1-5-18";
        const string Syrira_Token = "Syrira";
        const string ProgramFilesFolder_Token = @"\Syrira Sources LTD\";

        private SyriraFlexibleRegistryServices()
        {
        }

        #region Public API

        public string GetString(RegistryHive hive, string path, string name)
        {
            foreach (var baseKey in SyriraRegistryFetchingServices.Instance.GetHive(hive))
            {
                using (var key = baseKey.OpenSubKey(Trim(path)))
                {
                    var value = key?.GetValue(name);
                    if (value != null)
                    {
                        return value.ToString();
                    }
                }
            }
            return null;
        }

        public int? GetIntegerIfExists(RegistryHive hive, string path, string name)
        {
            foreach (var baseKey in SyriraRegistryFetchingServices.Instance.GetHive(hive))
            {
                using (var key = baseKey.OpenSubKey(Trim(path)))
                {
                    if (key?.GetValue(name) is int value)
                    {
                        return value;
                    }
                }
            }
            return null;
        }

        public void SetInteger(RegistryHive hive, string path, string name, int value, bool createIfMissing)
        {
            foreach (var baseKey in SyriraRegistryFetchingServices.Instance.GetHive(hive))
            {
                using (var key = baseKey.OpenSubKey(Trim(path), true) ?? (createIfMissing ? baseKey.CreateSubKey(Trim(path)) : null))
                {
                    key?.SetValue(name, value, RegistryValueKind.DWord);
                }
            }
        }

        public void DeleteKeyTree(RegistryHive hive, string parentPath, string subKey)
        {
            foreach (var baseKey in SyriraRegistryFetchingServices.Instance.GetHive(hive))
            {
                using (var parent = baseKey.OpenSubKey(Trim(parentPath), true))
                {
                    parent?.DeleteSubKeyTree(subKey, false);
                }
            }
        }

        public void DeleteNameValue(RegistryHive hive, string path, string valueName)
        {
            foreach (var baseKey in SyriraRegistryFetchingServices.Instance.GetHive(hive))
            {
                using (var key = baseKey.OpenSubKey(Trim(path), true))
                {
                    key?.DeleteValue(valueName, false);
                }
            }
        }

        /// <summary>
        /// Deletes each direct sub-key of parentPath holding a value named valueName whose data
        /// equals valueData, ignoring case; a null valueData matches any data.
        /// </summary>
        public void DeleteSubTreesContainingNameValueEntries(RegistryHive hive, string parentPath, string valueName, string valueData)
        {
            DeleteSubTrees(hive, parentPath, sub =>
            {
                var value = sub.GetValue(valueName);
                return value != null && (valueData == null || value.ToString().IgnoreCaseEquals(valueData));
            });
        }

        /// <summary>
        /// Deletes the per-machine Windows Installer product registration whose InstallProperties
        /// carry the product's DisplayName.
        /// </summary>
        public void SpecialRemoveProductUninstallRegistryKeyFromLocalMachine()
        {
            DeleteSubTrees(RegistryHive.LocalMachine, InstallerUserData + @"\Products", product =>
            {
                using (var properties = product.OpenSubKey("InstallProperties"))
                {
                    return properties != null && Syrira_Token.IgnoreCaseEquals(properties.GetValue("DisplayName")?.ToString());
                }
            });
        }

        /// <summary>
        /// Deletes the per-machine Windows Installer component registrations whose key paths lie
        /// in the product's Program Files folder.
        /// </summary>
        public void SpecialRemoveComponentFileRegistryFoldersFromLocalMachine()
        {
            DeleteSubTrees(RegistryHive.LocalMachine, InstallerUserData + @"\Components", component =>
            {
                foreach (var name in component.GetValueNames())
                {
                    var data = component.GetValue(name)?.ToString();
                    if (data != null && data.IndexOf(ProgramFilesFolder_Token, StringComparison.OrdinalIgnoreCase) >= 0)
                    {
                        return true;
                    }
                }
                return false;
            });
        }

        #endregion

        #region Private Implementation Details

        private void DeleteSubTrees(RegistryHive hive, string parentPath, Func<RegistryKey, bool> matches)
        {
            foreach (var baseKey in SyriraRegistryFetchingServices.Instance.GetHive(hive))
            {
                using (var parent = baseKey.OpenSubKey(Trim(parentPath), true))
                {
                    if (parent == null)
                    {
                        continue;
                    }

                    foreach (var subName in parent.GetSubKeyNames())
                    {
                        bool match;
                        using (var sub = parent.OpenSubKey(subName))
                        {
                            match = sub != null && matches(sub);
                        }
                        if (match)
                        {
                            parent.DeleteSubKeyTree(subName, false);
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Callers write some paths with a trailing backslash.
        /// </summary>
        private static string Trim(string path)
        {
            return path.TrimEnd('\\');
        }

        #endregion
    }
}
