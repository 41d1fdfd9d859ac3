namespace Syrira.Tests.Licensing
{
    using System;
    using System.Linq;

    using Syrira.Adapter.CentralWcfConnector.Clients;
    using Syrira.Applications.ControlCenter2.FileMessaging;
    using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
    using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
    using Syrira.Corpus.Common.Collaboration;
    using Syrira.Data.ConfigurationDB;
    using Syrira.Infra.CommonUtilities;
    using Syrira.KeyScheme.Console.Verification;
    using Syrira.Model.ExperienceModel.LAM.Manager;
    using Syrira.Tests.ControlCenter;

    using Xunit;

    public class LicensingTests : IDisposable
    {
        private readonly CentralServiceFixture mCentral = new CentralServiceFixture();

        public void Dispose()
        {
            mCentral.Dispose();
        }

        /// <summary>Stores the Master given (trial start days ago, or none), loads it and starts a fresh usage record.</summary>
        private static void StoreMaster(int? trialStartedDaysAgo)
        {
            var master = new V2_Configuration_Master { Meta_SyriraEditionType = (int)SyriraEditionType.Professional };
            if (trialStartedDaysAgo.HasValue)
            {
                master.License_TrialStartTime = DateTime.Today + TimeSpan.FromDays(0.99999 - trialStartedDaysAgo.Value);
            }

            AdapterPeripheralsWcfClient.Instance.SetMasterConfiguration(master);
            ConfigManager.Instance.Initialize();
            UsageTracker.Instance.IsInitialized = false;
        }

        [Fact]
        public void FirstRun_StartsAThirtyDayTrialWithOneUsageDay()
        {
            StoreMaster(null);
            SyriraLicensingManager.Instance.Sync();

            Assert.True(SyriraLicensingManager.Instance.IsInTrialMode());
            Assert.Equal(30, SyriraLicensingManager.Instance.DaysRemaining());
            Assert.Single(UsageTracker.Instance.UsageData.Days);
            var stored = AdapterPeripheralsWcfClient.Instance.GetMasterConfiguration();
            Assert.Equal(DateTime.Today, stored.License_TrialStartTime.Value.Date);
            Assert.True(stored.License_IsCurrentLicenseApprovesSyriraUsage);
        }

        [Fact]
        public void Sync_AnswersFollowTheStoredTrialStart()
        {
            StoreMaster(10);
            SyriraLicensingManager.Instance.Sync();
            Assert.Equal(20, SyriraLicensingManager.Instance.DaysRemaining());
            Assert.False(SyriraLicensingManager.Instance.IsPerpetualLicense());

            StoreMaster(40);
            SyriraLicensingManager.Instance.Sync();
            Assert.Equal(0, SyriraLicensingManager.Instance.DaysRemaining());
            Assert.False(AdapterPeripheralsWcfClient.Instance.GetMasterConfiguration().License_IsCurrentLicenseApprovesSyriraUsage);
        }

        [Fact]
        public void UsageTracker_RefusesTheTrialAfterThirtyFiveUsageDays()
        {
            StoreMaster(null);
            var trial = SyriraLicense.TrialLicense(SyriraEditionType.TrialLicense, DateTime.Today.AddDays(-5));
            UsageTracker.Instance.IsInitialized = true;
            UsageTracker.Instance.UsageData = new TPTJson { Start = trial.IssuedOn, End = trial.Expiration, Days = Enumerable.Range(0, 34).Select(d => DateTime.Today.AddDays(-d)).ToList() };
            Assert.True(UsageTracker.Instance.CanUseTrial(trial));

            UsageTracker.Instance.UsageData.Days.Add(DateTime.Today.AddDays(-34));
            Assert.False(UsageTracker.Instance.CanUseTrial(trial));
        }

        [Fact]
        public void LicenseKeyCheck_RejectsMalformedKeys()
        {
            foreach (var key in new[] { null, "", "ABCD-1234", "0123456789ABCDEF-0123456789ABCD", new string('\u0416', 30) })
            {
                Assert.False(LKSN_Manager.Instance.ValidateLicenseKey(key));
            }
        }

        [Fact]
        public void Activation_EndsUnactivated()
        {
            StoreMaster(null);
            Assert.False(LicenseActivationManager.Instance.PerformActivation(SyriraLicense.TrialLicense(SyriraEditionType.TrialLicense, DateTime.Today)));

            // The service's endpoint is a hidden string, so no service is reached: the client cannot be opened.
            Assert.Throws<UriFormatException>(() => LicenseActivationManager.Instance.IsActivationServiceReachable());
            bool activated;
            try
            {
                // Without a machine ID (no MachineGUID in the registry) it stops before the service.
                activated = LicenseActivationManager.Instance.PerformActivation("0123456789ABCDEF0123456789ABCD");
            }
            catch (UriFormatException)
            {
                activated = false;
            }

            Assert.False(activated);
            Assert.False(AdapterPeripheralsWcfClient.Instance.GetMasterConfiguration().License_IsActivatedInPerpetualMode);
        }
    }
}
