using System;
using System.Collections.Generic;
using System.IO;
using Microsoft.Win32;
using Syrira.Deployment.Wix.Setup2.Bootstrapper.Components;
using Syrira.Deployment.Wix.Setup2.Controllers.Uninstall;
using Syrira.Deployment.Wix.Setup2.Extensions;
using Syrira.Deployment.Wix.Setup2.Utilities;
using Xunit;

namespace Syrira.Tests.Setup2
{
    /// <summary>
    /// The data dir (and so the flags' FMSG folder beside it) is a temp folder named in the
    /// registry.
    /// </summary>
    [Collection("Setup2 machine state")]
    public class SetupReportsTests : IDisposable
    {
        const string Word = @"SOFTWARE\Microsoft\Office\16.0\Word\Options";
        const string Outlook = @"SOFTWARE\Microsoft\Office\16.0\Common\MailSettings";
        readonly string Root = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N"));
        readonly bool WasInMockMode = BootstrapperMocker.Instance.IsInMockMode;

        public SetupReportsTests()
        {
            BootstrapperMocker.Instance.IsInMockMode = true;
            Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Syrira").SetValue("SyriraDatadir", Path.Combine(Root, "Database"));
        }

        public void Dispose()
        {
            BootstrapperMocker.Instance.IsInMockMode = WasInMockMode;
            Registry.LocalMachine.DeleteSubKeyTree(@"SOFTWARE\Syrira", false);
            Registry.CurrentUser.DeleteSubKeyTree(Word, false);
            Registry.CurrentUser.DeleteSubKeyTree(Outlook, false);
            if (Directory.Exists(Root)) Directory.Delete(Root, true);
        }

        [Fact]
        public void OfficeSwitchIsRestoredOnlyWhereItWasFlagged()
        {
            Registry.CurrentUser.CreateSubKey(Word).SetValue("EnableInlineTextPrediction", 1);
            Registry.CurrentUser.CreateSubKey(Outlook).SetValue("InlineTextPrediction", 0);

            Office365_TextPredictions_Manager.Instance.Notify_Installation();
            Assert.Equal(0, Registry.CurrentUser.OpenSubKey(Word).GetValue("EnableInlineTextPrediction"));
            Assert.Equal(0, Registry.CurrentUser.OpenSubKey(Outlook).GetValue("InlineTextPrediction"));

            Office365_TextPredictions_Manager.Instance.Notify_Removal();
            Assert.Equal(1, Registry.CurrentUser.OpenSubKey(Word).GetValue("EnableInlineTextPrediction"));
            Assert.Equal(0, Registry.CurrentUser.OpenSubKey(Outlook).GetValue("InlineTextPrediction"));
        }

        [Fact]
        public void UninstallPayloadCarriesTheReasons()
        {
            var payload = new UninstallDetails { CheckedReasons = new List<string> { "slow", "noisy" }, OtherReason = "other", EmailForSupport = "a@b.c" }
                .CreateUninstallation();

            Assert.Equal("[\"slow\",\"noisy\"]", payload.CheckedReasonsToUninstall_JSON_ListOfStrings);
            Assert.Equal("other", payload.OtherReason);
            Assert.Equal("a@b.c", payload.EmailForSupport);
        }
    }
}
