using System.Diagnostics;
using Microsoft.Win32;
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Syrira.Infra.PortableLibrary.CoreExtensions;

namespace Syrira.Deployment.Wix.Setup2.Controllers
{
    /// <summary>
    /// Starts the installed Control Center through the start-up entry the installation registered,
    /// then closes the setup window.
    /// </summary>
    internal static class StartSyrira_SubController
    {
        private const string RunKeyPath = @"SOFTWARE\Microsoft\Windows\CurrentVersion\Run";
        private const string RunValueName = "Syrira Control Center";

        internal static void StartSyrira(Windows_Main window)
        {
            try
            {
                var command = ReadRunCommand(Registry.LocalMachine) ?? ReadRunCommand(Registry.CurrentUser);

                if (command.IsNullOrEmpty())
                    "StartSyrira_SubController: NO START-UP ENTRY FOUND".WixLogError();
                else
                    Process.Start(new ProcessStartInfo(command.Trim('"')) { UseShellExecute = true });
            }
            catch (System.Exception ex)
            {
                "StartSyrira_SubController: Error = {0}".SafeFormat(ex.ToString()).WixLogError();
            }

            window.Close();
        }

        private static string ReadRunCommand(RegistryKey hive)
        {
            using (var key = hive.OpenSubKey(RunKeyPath))
                return key?.GetValue(RunValueName) as string;
        }
    }
}
