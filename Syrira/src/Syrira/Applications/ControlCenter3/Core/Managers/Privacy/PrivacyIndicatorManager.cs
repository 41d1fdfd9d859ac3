/*
 * Keeps a privacy marker file message in line with the master configuration's usage-data setting.
 * EnsurePrivacyFlag reads the configuration through the WCF client, then saves the message when
 * sending is enabled and deletes it when sending is disabled, running the work through
 * SafeCodeRunner. FMSyriraPrivacyInstance is the payload that gets saved.
 */
namespace Syrira.Applications.ControlCenter3.Core.Managers.Privacy
{
    using Adapter.CentralWcfConnector.Clients;
    using Data.ConfigurationDB;
    using Infra.PortableLibrary;
    using Utilities;

    public class PrivacyIndicatorManager
    {
        public static volatile PrivacyIndicatorManager Instance = new PrivacyIndicatorManager();

        private PrivacyIndicatorManager() {}

        /// <summary>
        /// Component and Title together name the one message that is checked, saved and deleted.
        /// </summary>
        private SyriraComponent Component
        {
            get { return SyriraComponent.ControlCenter; }
        }

        private SyriraMessageTitle Title
        {
            get { return SyriraMessageTitle.PrivacyIndicator; }
        }

        public void EnsurePrivacyFlag()
        {
            SafeCodeRunner.Run(EnsurePrivacyFlag_Internal);
        }

        private void EnsurePrivacyFlag_Internal()
        {
            V2_Configuration_Master masterConfiguration = AdapterPeripheralsWcfClient.Instance.GetMasterConfiguration();
            // Without a configuration nothing changes, and any existing message is left as it is.
            if (masterConfiguration == null)
                return;
            if (masterConfiguration.General_SendStatisticalAndUsageData)
            {
                // An existing message is never rewritten, so the stored AgreedVersion stays the
                // value from the first save even if the configured version changes later.
                if (SyriraFileMessaging.IsFileMessageExists(Component, Title) == false)
                {
                    SyriraFileMessaging.SaveToFileMessage(new FMSyriraPrivacyInstance
                                                                {
                                                                    AgreedVersion = masterConfiguration.Meta_LastAgreedPrivacyPolicyVersion
                                                                }, Component, Title);
                }
            }
            else
            {
                // Deletion only happens when the message exists, so repeated calls with sending
                // disabled are harmless.
                if (SyriraFileMessaging.IsFileMessageExists(Component, Title))
                {
                    SyriraFileMessaging.DeleteFileMessage(Component, Title);
                }
            }
        }
    }

    public class FMSyriraPrivacyInstance
    {
        private int _AgreedVersion;

        public int AgreedVersion
        {
            get { return _AgreedVersion; }
            set { _AgreedVersion = value; }
        }
    }
}
