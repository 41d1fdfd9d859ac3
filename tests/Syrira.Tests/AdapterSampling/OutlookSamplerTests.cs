namespace Syrira.Tests.AdapterSampling
{
    using System;
    using System.Linq;
    using Microsoft.Office.Interop.Outlook;
    using OfficeStandIn.Outlook;
    using Syrira.Adapter.Sampling;
    using Syrira.Adapter.Sampling.Factory;
    using Xunit;

    public class OutlookSamplerTests
    {
        private readonly OutlookApplication mOutlook = new OutlookApplication();

        private ApplicationSampler Sampler()
        {
            var sampler = ApplicationSamplersFactory.Instance.CreateOutlookSampler(mOutlook);
            sampler.ProgressToNextRound();
            return sampler;
        }

        private OutlookMailItem Compose()
        {
            var mail = mOutlook.Compose("Lunch", "See you at noon.", "Bye.");
            mail.Recipients.Add("Dana Levi", "dana@example.com").Add("Avi", "avi@example.com");
            mail.Editor.Selection.SetCaret(4);
            return mail;
        }

        [Fact]
        public void ComposedMail_IsReadyNamedByRecipientsAndReadAsText()
        {
            Compose();
            var sampler = Sampler();
            Assert.True(sampler.Scoping_IsApplicationReadyForSampling());
            Assert.Equal("avi@example.com;dana@example.com", sampler.Scoping_DocumentName());
            Assert.Equal("Dana Levi", sampler.Scoping_MainEmailRecipientName());
            Assert.Equal("Lunch\r\nSee you at noon.\r\nBye.", sampler.Textual_MainDocumentEntireText());
            Assert.Equal("See you at noon.\r", sampler.Textual_Current_Textblock_Text());
            Assert.Equal("Bye.\r", sampler.Textual_Next_Textblock_Text());
            Assert.Equal(4, sampler.Scoping_CurrentCaretIndexInDocument());
        }

        [Fact]
        public void Readiness_RejectsPlainTextAndCaretAtStart()
        {
            var mail = Compose();
            var sampler = Sampler();
            mail.BodyFormat = OlBodyFormat.olFormatPlain;
            Assert.False(sampler.Scoping_IsApplicationReadyForSampling());
            mail.BodyFormat = OlBodyFormat.olFormatHTML;
            mail.Editor.Selection.SetCaret(0);
            sampler.ProgressToNextRound();
            Assert.False(sampler.Scoping_IsApplicationReadyForSampling());
        }

        [Fact]
        public void InlineReply_IsSampledExceptInOffice2010Mode()
        {
            mOutlook.ReplyInline("Re: Lunch", "Sure thing.").Editor.Selection.SetCaret(5);
            Assert.Equal("Sure thing.\r", Sampler().Textual_Current_Textblock_Text());
            mOutlook.Version = "14.0.0.7";
            var sampler = Sampler();
            Assert.True(sampler.ShouldOverrideCoordinatesSystem);
            Assert.False(sampler.Scoping_IsApplicationReadyForSampling());
            Assert.Null(sampler.Textual_Current_Textblock_Text());
        }

        [Fact]
        public void Office2010_CaretPositionComesFromTheInspectorsWordWindow()
        {
            mOutlook.Version = "14.0.0.7";
            Compose();
            Assert.Equal(new System.Drawing.Point(128, 100), Sampler().Visual_CaretPosition());
        }

        [Fact]
        public void Insert_GoesIntoTheMailBody()
        {
            var mail = Compose();
            Sampler().Textual_InsertTextIntoCurrentCaret("really ", null);
            Assert.Equal("See really you at noon.\r\nBye.", mail.Body);
        }

        [Fact]
        public void RecentDocuments_GroupsSentMailByRecipientsUpToTheAgeLimit()
        {
            var now = DateTime.Now;
            foreach (var sent in new[] { Tuple.Create("Hi Dana", 1, "dana@example.com"), Tuple.Create("Old news", 40, "dana@example.com"), Tuple.Create("Hi Avi", 2, "avi@example.com"), Tuple.Create("Again", 3, "dana@example.com") })
            {
                var mail = new OutlookMailItem { Body = sent.Item1, SentOn = now.AddDays(-sent.Item2) };
                mail.Recipients.Add("", sent.Item3);
                mOutlook.SentItems.Add(mail);
            }
            var entries = Sampler().Textual_RecentDocumentsText(10, 30, 10);
            Assert.Equal(2, entries.Length);
            var dana = entries.Single(e => e.DocumentName == "dana@example.com");
            Assert.Equal("Hi Dana" + Environment.NewLine + "Again" + Environment.NewLine, dana.DocumentContent);
            Assert.Equal(now.AddDays(-1), dana.DocumentCreationTime);
        }
    }
}
