/*
 * Opens registry hive base keys and caches them per hive in one shared instance, so repeated
 * lookups reuse the same RegistryKey objects. GetHive fills the dictionary the first time a hive
 * is requested and returns the stored list on later calls.
 */
using System.Collections.Generic;
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Syrira.Infra.PortableLibrary.CoreExtensions;
using Microsoft.Win32;

namespace Syrira.Deployment.Wix.Setup2.SmartUninstaller.Core
{
    internal class SyriraRegistryFetchingServices
    {
        internal static volatile SyriraRegistryFetchingServices Instance = new SyriraRegistryFetchingServices();

        private SyriraRegistryFetchingServices()
        {
            Hives = new Dictionary<RegistryHive, List<RegistryKey>>();
        }

        private Dictionary<RegistryHive, List<RegistryKey>> Hives { get; set; }
        public  List<RegistryKey> GetHive(RegistryHive hive)
        {
            if (!Hives.ContainsKey(hive))
            {
                try
                {
                    var baseKeys = new List<RegistryKey>();
                    // The 32-bit view is always added first, and a 64-bit OS gets the 64-bit view
                    // as a second entry, so the list holds one or two keys in that order.
                    baseKeys.Add(RegistryKey.OpenBaseKey(hive, RegistryView.Registry32));

                    if (System.Environment.Is64BitOperatingSystem)
                    {
                        baseKeys.Add(RegistryKey.OpenBaseKey(hive, RegistryView.Registry64));
                    }
                    Hives.Add(hive, baseKeys);
                }
                catch (System.Exception opneHiveRegistryException)
                {
                    BootstrapperAdapterLogger.WixLogError("Error in Opening Registry Hive = {0}, Details: {1}".SafeFormat(hive.ToString(), opneHiveRegistryException));
                }
            }
            return Hives[hive];
        }

    }
}
