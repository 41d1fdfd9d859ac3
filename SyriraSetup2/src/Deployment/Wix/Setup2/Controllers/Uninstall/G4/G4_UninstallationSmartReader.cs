using System;
using System.IO;
using System.Threading;
using Syrira.Data.ConfigurationDB.CustomMade;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using Syrira.Infra.CommonUtilities.Metadata;
using Syrira.Model.ExperienceDataTypes.Generation3.User;

namespace Syrira.Deployment.Wix.Setup2.Controllers.Uninstall.G4
{
    /// <summary>
    /// Reads the uninstallation report that the Control Center writes on request (encrypted with
    /// this machine's id, in its folder under the data dir) and adds what the user told the
    /// uninstall screen.
    /// </summary>
    public class G4_UninstallationSmartReader
    {
        public static volatile G4_UninstallationSmartReader Instance = new G4_UninstallationSmartReader();

        static readonly TimeSpan WaitForReport = TimeSpan.FromSeconds(10);

        private G4_UninstallationSmartReader()
        {
        }

        /// <summary>
        /// When no report is there yet, signals the Control Center to write one and waits for it.
        /// Null when none comes.
        /// </summary>
        public Experience_G4_Uninstallation GetUninstallationLogData(UninstallDetails uninstallDetails)
        {
            var reportPath = SyriraPathExtensions.Databases_BaseDirectory().AppendPath("ControlCenter").AppendPath("Uninstallation.dat");
            if (!File.Exists(reportPath))
            {
                var signalsDirectory = SyriraPathExtensions.SignalFiles_BaseDirectory();
                Directory.CreateDirectory(signalsDirectory);
                File.WriteAllText(signalsDirectory.AppendPath(CrossAppSignallingServices.Signal_RequestUninstallationLogData), string.Empty);

                var deadline = DateTime.Now + WaitForReport;
                while (!File.Exists(reportPath) && DateTime.Now < deadline)
                {
                    Thread.Sleep(250);
                }
                if (!File.Exists(reportPath))
                {
                    return null;
                }
            }

            var entry = File.ReadAllText(reportPath).Decrypt(MachineIDGenerator.Instance.EvaluateMachineID()).JsonDeserialize<Experience_G4_Uninstallation>();
            entry.Uninstallation.CheckedReasonsToUninstall_JSON_ListOfStrings = uninstallDetails.CheckedReasons.JsonSerialize();
            entry.Uninstallation.OtherReason = uninstallDetails.OtherReason.EmptyStringInCaseOfNull();
            entry.Uninstallation.EmailForSupport = uninstallDetails.EmailForSupport.EmptyStringInCaseOfNull();
            return entry;
        }
    }
}
