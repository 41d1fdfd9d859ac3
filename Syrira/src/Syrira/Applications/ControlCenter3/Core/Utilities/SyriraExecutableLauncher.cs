/*
 * Starts external processes through a single shared instance: the TelneRen executable, whose path
 * comes from the process-name helper, and a setup file given by path.
 */
using System.Diagnostics;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;

namespace Syrira.Applications.ControlCenter3.Core.Utilities
{
    public class SyriraExecutableLauncher
    {
        public static volatile SyriraExecutableLauncher Instance = new SyriraExecutableLauncher();

        private SyriraExecutableLauncher()
        {
        }

        public Process LaunchTelneRen()
        {
            // The started Process is returned so callers can follow it.
            return Process.Start("{0}".SafeFormat(SyriraProcessName.TelneRen.ExecutableFullPath()));
        }

        public void LaunchSyriraSetupFile(string path)
        {
            // Unlike LaunchTelneRen, the started process is not returned.
            Process.Start(path);
        }
    }
}
