/*
 * Collects counts and flags about the post-installation experience into one shared data object and
 * turns it into JSON on demand. Callers reach the single object through Instance, record events
 * through the marking methods, then call ExportToJson, which first copies the tutorial completion
 * mode from the peripherals client's master configuration into the data and then serializes it.
 */
using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities.Metadata;

namespace Syrira.Applications.ControlCenter3.Core.Managers.PostInstallation
{
    public class PostInstallationExperienceMonitor
    {
        public static volatile PostInstallationExperienceMonitor Instance = new PostInstallationExperienceMonitor();
        private Json_ControlCenterCollectedData_V2 data = new Json_ControlCenterCollectedData_V2();

        private PostInstallationExperienceMonitor()
        {
        }

        private Json_ControlCenterCollectedData_V2 D
        {
            get { return data; }
            set { data = value; }
        }


        public void Tutorial_CompletedPredictiveTypingStage()
        {
            // Adds one on each call, so repeated stages accumulate.
            D.Tutorial_PredictiveTypingStagesCompleted++;
        }

        public void Tutorial_CompletedAnywhereStage()
        {
            D.Tutorial_CompletedAnywhereTutorial = true;
        }

        public void SetCategoriesSelected(int count)
        {
            // Overwrites the stored count rather than adding to it, so the last call wins.
            D.CategoriesSelectedCount = count;
        }

        public void MarkClickedOnPrivacyPolicy()
        {
            D.ClickedOnPrivacyPolicy = true;
        }

        public string ExportToJson()
        {
            return SafeCodeRunner.Run
                (() =>
                {
                    D.Tutorial_CompletionMode = AdapterPeripheralsWcfClient.Instance.GetMasterConfiguration().Meta_TutorialCompletionMode;
                    return D.JsonSerialize();
                });
        }
    }
}
