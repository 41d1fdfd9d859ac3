using System.Diagnostics;
using System.Security.Principal;
using Syrira.Infra.CommonUtilities;

namespace Syrira.Deployment.WiX.Setup.Extensions
{
    public static class SyriraExtensions
    {
        /// <summary>
        /// True when the setup runs under the LocalSystem account (e.g. from a deployment tool),
        /// where no user sees a window.
        /// </summary>
        public static bool IsRunningFromSystemAccount()
        {
            using (var identity = WindowsIdentity.GetCurrent())
            {
                return identity.IsSystem;
            }
        }

        /// <summary>
        /// Ends every running Control Center process, so its files and keys can be removed.
        /// Failures are ignored: a process that can't be ended is left running.
        /// </summary>
        public static void TryToShutdownControlCenter()
        {
            try
            {
                foreach (var process in Process.GetProcessesByName(SyriraConsts.ProcessName(SyriraProcessName.ControlCenter)))
                {
                    try
                    {
                        process.Kill();
                        process.WaitForExit(5000);
                    }
                    catch
                    {
                    }
                }
            }
            catch
            {
            }
        }
    }
}
