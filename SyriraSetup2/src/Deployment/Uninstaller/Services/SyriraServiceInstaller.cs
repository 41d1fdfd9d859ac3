using System;
using System.ComponentModel;
using System.Linq;
using System.Runtime.InteropServices;
using System.ServiceProcess;

namespace Syrira.Deployment.Uninstaller.Services
{
    /// <summary>
    /// Asks the Service Control Manager whether a service is registered, and deletes its
    /// registration. Deletion completes once the service has stopped and its last handle closes.
    /// </summary>
    public static class SyriraServiceInstaller
    {
        const uint SC_MANAGER_CONNECT = 0x0001;
        const uint DELETE = 0x10000;

        public static bool ServiceIsInstalled(string serviceName)
        {
            return ServiceController.GetServices().Any(s => s.ServiceName.Equals(serviceName, StringComparison.OrdinalIgnoreCase));
        }

        /// <summary>
        /// Throws Win32Exception when the manager or the service can't be opened or deleted.
        /// </summary>
        public static void Uninstall(string serviceName)
        {
            var manager = OpenSCManager(null, null, SC_MANAGER_CONNECT);
            if (manager == IntPtr.Zero) throw new Win32Exception();
            try
            {
                var service = OpenService(manager, serviceName, DELETE);
                if (service == IntPtr.Zero) throw new Win32Exception();
                try
                {
                    if (!DeleteService(service)) throw new Win32Exception();
                }
                finally
                {
                    CloseServiceHandle(service);
                }
            }
            finally
            {
                CloseServiceHandle(manager);
            }
        }

        #region advapi32

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern IntPtr OpenSCManager(string machineName, string databaseName, uint desiredAccess);

        [DllImport("advapi32.dll", SetLastError = true, CharSet = CharSet.Unicode)]
        static extern IntPtr OpenService(IntPtr manager, string serviceName, uint desiredAccess);

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool DeleteService(IntPtr service);

        [DllImport("advapi32.dll", SetLastError = true)]
        static extern bool CloseServiceHandle(IntPtr handle);

        #endregion
    }
}
