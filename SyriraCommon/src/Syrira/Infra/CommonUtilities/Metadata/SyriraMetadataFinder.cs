namespace Syrira.Infra.CommonUtilities.Metadata
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Globalization;
    using System.IO;
    using System.Linq;
    using System.Management;
    using System.Windows.Forms;
    using Microsoft.Win32;

    #endregion

    /// <summary>
    /// Facts about this machine and its software, read as Windows offers them (registry, WMI,
    /// environment, screens). A fact that cannot be read (e.g. WMI under Mono) comes back empty:
    /// "", 0, false, an empty list or Unknown.
    /// </summary>
    public class SyriraMetadataFinder
    {
        #region Static Fields

        public static volatile SyriraMetadataFinder Instance = new SyriraMetadataFinder();

        #endregion

        #region Constructors and Destructors

        private SyriraMetadataFinder()
        {
        }

        #endregion

        #region Apps

        public IEnumerable<string> Apps_Antivirus()
        {
            return Wmi(@"root\SecurityCenter2", "SELECT displayName FROM AntiVirusProduct", "displayName");
        }

        /// <summary>
        /// The major version of Chrome, or 0.
        /// </summary>
        public int Apps_ChromeVersion()
        {
            return MajorVersion(ReadRegistryString(Registry.CurrentUser, @"Software\Google\Chrome\BLBeacon", "version"));
        }

        /// <summary>
        /// The program id the user chose for http links (e.g. "ChromeHTML").
        /// </summary>
        public string Apps_DefaultBrowser()
        {
            return ReadRegistryString(Registry.CurrentUser, @"Software\Microsoft\Windows\Shell\Associations\UrlAssociations\http\UserChoice", "ProgId");
        }

        public IEnumerable<string> Apps_Firewall()
        {
            return Wmi(@"root\SecurityCenter2", "SELECT displayName FROM FirewallProduct", "displayName");
        }

        public bool Apps_IsOutlookInstalled()
        {
            return IsRegistered("Outlook.Application");
        }

        public bool Apps_IsPowerPointInstalled()
        {
            return IsRegistered("PowerPoint.Application");
        }

        public bool Apps_IsWordInstalled()
        {
            return IsRegistered("Word.Application");
        }

        /// <summary>
        /// 64 or 32 as Office reports it, or 0 when unknown.
        /// </summary>
        public byte Apps_OfficeBitness()
        {
            var bitness = ReadRegistryString(Registry.LocalMachine, string.Format(@"SOFTWARE\Microsoft\Office\{0}.0\Outlook", Apps_OfficeVersion()), "Bitness");
            return (byte)(bitness == "x64" ? 64 : bitness == "x86" ? 32 : 0);
        }

        /// <summary>
        /// The major Office version registered for Word (16 for "Word.Application.16"), or 0.
        /// </summary>
        public int Apps_OfficeVersion()
        {
            return MajorVersion(ReadRegistryString(Registry.ClassesRoot, @"Word.Application\CurVer", null).Split('.').Last());
        }

        public byte Apps_WindowsBitness()
        {
            return (byte)(Environment.Is64BitOperatingSystem ? 64 : 32);
        }

        public string Apps_WindowsDisplayLanguage3Iso()
        {
            return CultureInfo.CurrentUICulture.ThreeLetterISOLanguageName;
        }

        /// <summary>
        /// The three-letter codes of the installed keyboard languages, each once.
        /// </summary>
        public IEnumerable<string> Apps_WindowsInputLanugages3Iso()
        {
            return Safe(() => InputLanguage.InstalledInputLanguages.Cast<InputLanguage>().Select(l => l.Culture.ThreeLetterISOLanguageName).Distinct().ToList(), new List<string>());
        }

        public string Apps_WindowsVersion()
        {
            return ReadRegistryString(Registry.LocalMachine, @"SOFTWARE\Microsoft\Windows NT\CurrentVersion", "ProductName");
        }

        #endregion

        #region Hardware

        public DesktopMachineType DetectDesktopMachineType()
        {
            return Safe(() => ChassisToMachineType(Wmi(@"root\CIMV2", "SELECT ChassisTypes FROM Win32_SystemEnclosure", "ChassisTypes")), DesktopMachineType.Unknown);
        }

        public double Hardware_AvailableRamSizeInGB()
        {
            return KilobytesToGB(Wmi(@"root\CIMV2", "SELECT FreePhysicalMemory FROM Win32_OperatingSystem", "FreePhysicalMemory"));
        }

        public int Hardware_CPU_NumberOfLogicalProcessors()
        {
            return Environment.ProcessorCount;
        }

        public string Hardware_CPU_Model()
        {
            return ReadRegistryString(Registry.LocalMachine, @"HARDWARE\DESCRIPTION\System\CentralProcessor\0", "ProcessorNameString").Trim();
        }

        public double Hardware_FreeDiskSpaceOnRootDriveInGB()
        {
            return Safe(() => RootDrive().AvailableFreeSpace / GB, 0);
        }

        public int Hardware_NumberOfMonitors()
        {
            return Safe(() => Screen.AllScreens.Length, 0);
        }

        /// <summary>
        /// "width x height" of the primary screen, e.g. "1920x1080".
        /// </summary>
        public string Hardware_PrimaryMonitorResolution()
        {
            return Safe(() => Screen.PrimaryScreen.Bounds.Width + "x" + Screen.PrimaryScreen.Bounds.Height, string.Empty);
        }

        public double Hardware_TotalDiskSpaceOnRootDriveInGB()
        {
            return Safe(() => RootDrive().TotalSize / GB, 0);
        }

        public double Hardware_TotalRamSizeInGB()
        {
            return KilobytesToGB(Wmi(@"root\CIMV2", "SELECT TotalVisibleMemorySize FROM Win32_OperatingSystem", "TotalVisibleMemorySize"));
        }

        /// <summary>
        /// The names of the video controllers, joined by ",".
        /// </summary>
        public string Hardware_VideoProcessor()
        {
            return string.Join(",", Wmi(@"root\CIMV2", "SELECT Name FROM Win32_VideoController", "Name"));
        }

        /// <summary>
        /// True when the computer's maker or model names a known virtual machine.
        /// </summary>
        public bool IsRunningFromAVirtualMachine()
        {
            var system = Wmi(@"root\CIMV2", "SELECT Manufacturer FROM Win32_ComputerSystem", "Manufacturer").Concat(Wmi(@"root\CIMV2", "SELECT Model FROM Win32_ComputerSystem", "Model"));
            return system.Any(s => new[] { "VMware", "VirtualBox", "Virtual Machine", "QEMU", "Xen", "Parallels" }.Any(vm => s.IndexOf(vm, StringComparison.OrdinalIgnoreCase) >= 0));
        }

        #endregion

        #region Methods

        private const double GB = 1024d * 1024d * 1024d;

        /// <summary>
        /// A string value of the registry, or "" when the key or value is missing or unreadable.
        /// </summary>
        public static string ReadRegistryString(RegistryKey root, string path, string name)
        {
            return Safe(() =>
                            {
                                using (var key = root.OpenSubKey(path))
                                {
                                    return key == null ? string.Empty : Convert.ToString(key.GetValue(name)) ?? string.Empty;
                                }
                            },
                        string.Empty);
        }

        /// <summary>
        /// SMBIOS chassis types: 3-7, 13, 15, 16, 24 desktops; 8-10, 14 and 31 laptops; 30 and 32 tablets; 17, 23, 28 servers.
        /// </summary>
        private static DesktopMachineType ChassisToMachineType(List<string> chassisTypes)
        {
            foreach (var type in chassisTypes.Select(t => int.Parse(t)))
            {
                if (new[] { 3, 4, 5, 6, 7, 13, 15, 16, 24 }.Contains(type))
                {
                    return DesktopMachineType.Desktop;
                }

                if (new[] { 8, 9, 10, 14, 31 }.Contains(type))
                {
                    return DesktopMachineType.Laptop;
                }

                if (new[] { 30, 32 }.Contains(type))
                {
                    return DesktopMachineType.Tablet;
                }

                if (new[] { 17, 23, 28 }.Contains(type))
                {
                    return DesktopMachineType.Server;
                }
            }

            return DesktopMachineType.Unknown;
        }

        private static bool IsRegistered(string progId)
        {
            return Safe(() =>
                            {
                                using (var key = Registry.ClassesRoot.OpenSubKey(progId))
                                {
                                    return key != null;
                                }
                            },
                        false);
        }

        private static double KilobytesToGB(List<string> kilobytes)
        {
            return Safe(() => kilobytes.Sum(k => double.Parse(k, CultureInfo.InvariantCulture)) * 1024d / GB, 0);
        }

        private static int MajorVersion(string version)
        {
            int major;
            return int.TryParse(version.Split('.')[0], out major) ? major : 0;
        }

        private static DriveInfo RootDrive()
        {
            return new DriveInfo(Path.GetPathRoot(Environment.SystemDirectory));
        }

        private static T Safe<T>(Func<T> read, T empty)
        {
            try
            {
                return read();
            }
            catch (Exception)
            {
                return empty;
            }
        }

        /// <summary>
        /// The values of one property over the rows of a WMI query (array values flattened); empty when WMI fails.
        /// </summary>
        private static List<string> Wmi(string scope, string query, string property)
        {
            return Safe(() =>
                            {
                                var values = new List<string>();
                                using (var searcher = new ManagementObjectSearcher(scope, query))
                                {
                                    foreach (ManagementBaseObject row in searcher.Get())
                                    {
                                        var value = row[property];
                                        var array = value as Array;
                                        values.AddRange(array != null ? array.Cast<object>().Select(Convert.ToString) : new[] { Convert.ToString(value) });
                                    }
                                }

                                return values.Where(v => !string.IsNullOrEmpty(v)).ToList();
                            },
                        new List<string>());
        }

        #endregion
    }
}
