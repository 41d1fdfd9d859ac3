namespace Syrira.Tests.Licensing
{
    using System;
    using System.Linq;

    using Syrira.Adapter.CentralWcfConnector.Clients;
    using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
    using Syrira.Applications.ControlCenter3.Core.Managers.InviteCenter;
    using Syrira.Data.ConfigurationDB;
    using Syrira.Data.UserDB;
    using Syrira.Infra.CommonUtilities;
    using Syrira.Stubs.Servers.InviteService;
    using Syrira.Tests.ControlCenter;

    using Xunit;

    public class InviteTests : IDisposable
    {
        private readonly CentralServiceFixture mCentral = new CentralServiceFixture();

        private readonly InviteServiceStandIn mInvites = InviteServiceStandIn.Start(CentralServiceFixture.FreePort());

        public InviteTests()
        {
            InviteServiceProxy.ServiceAddress = mInvites.Address;
            AdapterPeripheralsWcfClient.Instance.SetMasterConfiguration(new V2_Configuration_Master { Meta_SyriraEditionType = (int)SyriraEditionType.Professional });
            AdapterPeripheralsWcfClient.Instance.SetUserEntry(new User_Main { UserGuid = Guid.NewGuid() });
            ConfigManager.Instance.Initialize();
        }

        public void Dispose()
        {
            mInvites.Stop();
            mCentral.Dispose();
        }

        [Fact]
        public void SendInvites_StoresThemPendingAndCountsInvitesLeft()
        {
            var emails = new[] { "bo@example.com", "cy@example.com" };
            Assert.True(InviteCenterManager.Instance.SendInvites("Ann Lee", " Ann@Example.com", emails, e => Assert.Fail(e)));

            Assert.All(InviteCenterManager.Instance.ListAllInviteStatus().Values, s => Assert.Equal(SyriraInviteStatus.PENDING, s));
            Assert.Equal(6, InviteCenterManager.Instance.HowManyInvitesLeftToSubmit());
            Assert.Equal(emails, mInvites.Invites.Single().Value.Keys);
            Assert.Equal("ann@example.com", ConfigManager.Instance.Invites.UserEmailAddress);

            // The service still reports them pending, so no days are earned.
            Assert.True(InviteCenterManager.Instance.ManualSynchronizeStagedInviteSenders());
            Assert.Equal(0, InviteCenterManager.Instance.HowMuchExtraDaysTheUserReceived());
        }

        [Fact]
        public void InviteCode_IsRefused()
        {
            Assert.False(InviteCenterManager.Instance.ActivateInviteCode("friend-42"));
            Assert.False(ConfigManager.Instance.Invites.InviteCode_IsActivatedByTheUser);
            Assert.Equal(0, InviteCenterManager.Instance.HowMuchExtraDaysTheUserReceived());
        }
    }
}
