using System;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;
using Syrira.Infra.CommonExtensions;
using Outlook = Microsoft.Office.Interop.Outlook;

namespace Syrira.Adapter.Sampling.Samplers.Outlook
{
    /// <summary>
    /// Samples the compose text as the subject and body joined by CRLF, cached per round.
    /// </summary>
    class Outlook_MainDocumentEntireTextSampler : ITextual_MainDocumentEntireText_Sampler
    {
        protected CachedParameter<string> mDocumentText = new CachedParameter<string>();

        /// <summary>
        /// Sampler private access
        /// </summary>
        public OutlookAccessor Accessor { get; set; }


        /// <summary>
        /// Document entire text
        /// </summary>
        /// <returns></returns>
        public string Textual_MainDocumentEntireText()
        {
            if (mDocumentText.ShouldEvaluate(Accessor.Round))
            {
                 // With no active mail item the value from the previous round is kept.
                 SmartOfficeRunner.Run("Outlook_MainDocumentEntireTextSampler|Textual_MainDocumentEntireText", () =>
                 {
                    Accessor.WorkWithActiveMailItem(
                            (activeMailItem) =>
                            {
                                // Read Mail Item Subject (Title) 
                                string subject = activeMailItem.Subject.EmptyStringInCaseOfNull();

                                // Read Mail Item Body Text
                                string body = activeMailItem.Body.EmptyStringInCaseOfNull();

                                // Full Text
                                String docText = "{0}\r\n{1}".SafeFormat(subject, body);

                                // Evaluate 
                                mDocumentText.SetValue(docText, Accessor.Round);
                            });   
                 });
            }

            return mDocumentText.Value;
        }
    }
}
