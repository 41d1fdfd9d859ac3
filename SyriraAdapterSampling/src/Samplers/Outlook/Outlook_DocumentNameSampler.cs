using System;
using System.Collections.Generic;
using System.Linq;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Model.TextAnalysis.Token.Analysis;
using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Infra.Auditing;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Adapter.Sampling.Samplers.Outlook
{
    using Outlook = Microsoft.Office.Interop.Outlook;
    /// <summary>
    /// Names the conversation by its recipient addresses and keeps the first recipient's display
    /// name, both cached per round.
    /// </summary>
    class Outlook_DocumentNameSampler : IScoping_DocumentName_Sampler
    {
        public const string DEFAULT_OUTLOOK_DOCUMENT_NAME = "Outlook.Untitled";
        
        private readonly CachedParameter<string> mDocumentName = new CachedParameter<string>() {
           Value = DEFAULT_OUTLOOK_DOCUMENT_NAME
        };

        private readonly CachedParameter<string> mMainEmailRecipient = new CachedParameter<string>() {
           Value = string.Empty
        };
        
        /// <summary>
        /// Sampler private access
        /// </summary>
        public OutlookAccessor Accessor { get; set; }


        /// <summary>
        /// Document Scoping
        /// </summary>
        public string Scoping_DocumentName()
        {
            // The main recipient is only refreshed here, so Scoping_MainEmailRecipientName depends
            // on this method running first in the round.
            if (mDocumentName.ShouldEvaluate(Accessor.Round))
            {
                 SmartOfficeRunner.Run("Outlook_DocumentNameSampler|Scoping_DocumentName", () =>
                 {
                    string documentName = string.Empty;

                    // Lets See What we Can Find
                    Accessor.WorkWithActiveMailItem(
                        (activeMailItem) =>
                        {
                            string mainEmailRecipient;
                            documentName = activeMailItem.MailItemDocumentName(out mainEmailRecipient);

                            // Set Main Recipient
                            mMainEmailRecipient.SetValue(mainEmailRecipient, Accessor.Round);
                        });     

                    // Case Not Found...
                    if (documentName.IsNullOrEmpty())
                    {
                        // With no active mail item, or no recipients, the fixed default name is
                        // used so the name is never empty.
                        documentName = DEFAULT_OUTLOOK_DOCUMENT_NAME;
                    }

                    // Evaluate 
                    mDocumentName.SetValue(documentName, Accessor.Round);
                 });
            }

            return mDocumentName.Value;
        }

        /// <summary>
        /// Document Main Email Recipient
        /// </summary>
        /// <returns></returns>
        public string Scoping_MainEmailRecipientName()
        {
            // Returns whatever the last evaluated round stored, or empty before any evaluation.
            return mMainEmailRecipient.Value;
        }
    }

    /// <summary>
    /// Extensions
    /// </summary>
    static class OutlookSamplingExtensions
    {
        /// <summary>
        /// Parse MailItem
        /// </summary>
        public static ParseMailItem ParseMailItem(this Outlook.MailItem mailItem)
        {
            string mainEmailRecipient;
            return new ParseMailItem()
            {
                // MailItemDocumentName
                Title = MailItemDocumentName(mailItem, out mainEmailRecipient),

                // MailItemBody
                Body = mailItem.Body,

                // Sent On
                SentOn = mailItem.SentOn
            };
        }

        /// <summary>
        /// Builds the name from at most maxRecipients normalized addresses, sorted and joined by
        /// ';', so recipient order does not change the name.
        /// </summary>
        public static string MailItemDocumentName(this Outlook.MailItem mailItem, out string mainEmailRecipient, int maxRecipients = 5)
        {
            mainEmailRecipient = string.Empty;
            
            // Null Check
            if (mailItem == null)
            {
                return string.Empty;
            }

            // Get Participants
            var participants = new List<string>();
            var participantNames = new List<string>();           
            string documentName = string.Empty;          

            // Inner COM Release Scope
            ComSafetyExtensions.SafeComRelease(mailItem.Recipients, (recipients) =>
            {
                int counter = 0;

                // Get Documant Name
                foreach (Outlook.Recipient recipient in recipients)
                {
                    // Inner COM Release Scope
                    ComSafetyExtensions.SafeComRelease(recipient, (r) =>
                    {
                        // Defensive cap; the break below already stops the loop at maxRecipients.
                        if (counter < maxRecipients)
                        {
                            // Get Names For Main Recipient Calculation
                            try
                            {                              
                                // A failed Name read only skips the display name, so the name list
                                // can be shorter than the address list.
                                participantNames.Add(r.Name);
                            }
                            catch { 
                            }

                            // Document Name is Email Addresses
                            string normAddress = EmailTokenAnalysis.NormalizeRecipientAddress(r.Address);
                            participants.Add(normAddress);
                        }
                    });

                    counter++;
                    // The check runs after the increment, so with the default of 5 the loop stops
                    // right after the fifth recipient.
                    if (counter >= maxRecipients)
                    {
                        break;
                    }
                }

                // Order By
                documentName = participants.OrderBy((e) => e).JoinByString(";");
            });

            // The main recipient is the first readable display name, and only when it has content.
            if (participantNames.SafeAny() && participantNames[0].WithStringContent())
            {
                mainEmailRecipient = participantNames[0];
            }

            return documentName;
        }
    }

    /// <summary>
    /// Parsed Mail Item
    /// </summary>
    public class ParseMailItem
    {
        public string Title
        {
            get;
            set;
        }

        public string Body
        {
            get;
            set;
        }

        public DateTime SentOn
        {
            get;
            set;
        }
    }
}
