using System.Linq;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Adapter.CentralWcfConnector.Clients;

namespace Syrira.Adapter.Sampling.Samplers.Outlook
{
    using Outlook = Microsoft.Office.Interop.Outlook;
    /// <summary>
    /// Answers whether the active Outlook window holds an editable email worth sampling, cached
    /// once per accessor round.
    /// </summary>
    class Outlook_ApplicationReadinessSampler: IScoping_ApplicationReadiness_Sampler
    {
        protected CachedParameter<bool> mApplicationReadiness = new CachedParameter<bool>();
        
        internal OutlookAccessor Accessor { get; set; }
        
        
        public bool Scoping_IsApplicationReadyForSampling()
        {                       
            // Only the first call in a round touches COM; later calls in the same round return the
            // cached answer.
            if (mApplicationReadiness.ShouldEvaluate(Accessor.Round))
            {
                 // If the runner does not reach SetValue, the value from an earlier round is
                 // returned unchanged.
                 SmartOfficeRunner.Run("Outlook_ApplicationReadinessSampler|Scoping_IsApplicationReadyForSampling", () =>
                 {
                     bool ready = IsApplicationReady();

                     // Evaluate 
                     mApplicationReadiness.SetValue(ready, Accessor.Round);
                 });  
            }

            return mApplicationReadiness.Value;
        }

        /// <summary>
        /// Failures count as ready, so a COM error never blocks sampling on its own.
        /// </summary>
        public bool IsApplicationReady()
        {
            try
            {
                // The order matters: the selection is only checked once an email item is known to
                // be active.
                return HaveActiveEmailItem() && IsSelectionLargerThanZero();
            }
            catch
            {
                return true;
            }
        }

        /// <summary>
        /// True when either end of the selection is past offset 0, so a caret at the very start of
        /// the body counts as not ready.
        /// </summary>
        public bool IsSelectionLargerThanZero()
        {
            try
            {
                bool larger = false;
                
                // Get Selection
                Accessor.WorkWithSelection((selection) =>
                    {
                        // Safety
                        if (selection == null)
                        {
                            larger = false;
                            return;
                        }

                        // If Start or End Larger than 0
                        if (selection.Start > 0 || selection.End > 0)
                        {
                            larger = true;
                            return;
                        }
                    });

                return larger;
            }
            catch
            {
                // The error is reported but still treated as ready, matching IsApplicationReady.
                AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError(
                    "Outlook_ApplicationReadinessSampler|IsSelectionLargerThanZero",
                    "");
                return true;
            }
        }

        /// <summary>
        /// Looks first for a popped-out Inspector, then for an inline reply in the Explorer; either
        /// one sets active.
        /// </summary>
        public bool HaveActiveEmailItem()
        {
            try
            {
                bool active = false;

                // Acquired Active Window
                ComSafetyExtensions.SafeComRelease(Accessor.Outlook.ActiveWindow(), (window) =>
                    {
                        // Safety
                        if (window == null) {
                            // With no active window the result stays false.
                            return;
                        }

                        // Inspector
                        Outlook.Inspector inspector = window as Outlook.Inspector;
                        // An Explorer window fails this cast and falls through to the inline-reply
                        // check below.
                        if (inspector != null)
                        {
                            try
                            {
                                // If Current Item is Null, Nothing to Check
                                object currentItem = inspector.CurrentItem;
                                if (currentItem == null)
                                { 
                                    return;
                                }

                                // Process Mail Item (the item is read once, and released here when
                                // it is not a mail item)
                                Outlook.MailItem mailItem = currentItem as Outlook.MailItem;
                                if (mailItem == null) {
                                    ComSafetyExtensions.SafeComRelease(currentItem, (item) => { });
                                    return;
                                }

                                ComSafetyExtensions.SafeComRelease(mailItem, (item) =>
                                {
                                    // Safety
                                    if (item == null)
                                    {
                                        return;
                                    }

                                    // Plain Text?
                                    try
                                    {
                                        // Plain-text bodies are rejected; if reading the format
                                        // throws, the item is still accepted.
                                        if (item.BodyFormat ==
                                            Outlook.OlBodyFormat.olFormatPlain)
                                        {
                                            return;
                                        }
                                    }
                                    catch
                                    {
                                        AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError(
                                            "Outlook_ApplicationReadinessSampler|HaveActiveEmailItem|Inspector|BodyFormat",
                                            "");
                                    }

                                    // Not Minimized
                                    try
                                    {
                                        // A minimized inspector is rejected; if reading the state
                                        // throws, the item is still accepted.
                                        if (inspector.WindowState ==
                                            Microsoft.Office.Interop.Outlook.OlWindowState.olMinimized) {
                                            return;
                                        }
                                    }
                                    catch
                                    {
                                        AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError(
                                            "Outlook_ApplicationReadinessSampler|HaveActiveEmailItem|Inspector|WindowState",
                                            "");
                                    }

                                    // Active from Inspector
                                    active = true;
                                });
                            }
                            catch
                            {
                                AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError(
                                    "Outlook_ApplicationReadinessSampler|HaveActiveEmailItem|Inspector|*GENERAL*",
                                    "");
                            }
                        }

                        // Explorer (Inline Reply)
                        if (!active && !Accessor.IsInOutlook2010Mode)
                        {
                            try
                            {
                                Outlook.Explorer explorer = window as Outlook.Explorer;
                                if (explorer != null)
                                {
                                    // If Inline Response is Null, Nothing to Check
                                    var inlineResponse = explorer.ActiveInlineResponse;
                                    if (inlineResponse == null)
                                    {
                                        // With no inline response the result stays false.
                                        return;
                                    }

                                    // Process Mail Item
                                    Outlook.MailItem mailItem = inlineResponse as Outlook.MailItem;
                                    if (mailItem == null)
                                    {
                                        return;
                                    }

                                    ComSafetyExtensions.SafeComRelease(mailItem, (item) =>
                                    {
                                        // Safety
                                        if (item == null)
                                        {
                                            return;
                                        }

                                        // Plain Text?
                                        try
                                        {
                                            if (item.BodyFormat ==
                                                Outlook.OlBodyFormat.olFormatPlain)
                                            {
                                                return;
                                            }
                                        }
                                        catch
                                        {
                                            AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError(
                                                "Outlook_ApplicationReadinessSampler|HaveActiveEmailItem|Explorer|BodyFormat",
                                                "");
                                        }

                                        // Not Minimized
                                        try
                                        {
                                            if (explorer.WindowState ==
                                                Microsoft.Office.Interop.Outlook.OlWindowState.olMinimized)
                                            {
                                                return;
                                            }
                                        }
                                        catch
                                        {
                                            AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError(
                                                "Outlook_ApplicationReadinessSampler|HaveActiveEmailItem|Explorer|WindowState",
                                                "");
                                        }
                            
                                        // Active from Explorer
                                        active = true;
                                    });
                                }
                            }
                            catch
                            {
                                AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError(
                                    "Outlook_ApplicationReadinessSampler|HaveActiveEmailItem|Explorer|*GENERAL*",
                                    "");

                                // Unlike the Inspector branch, a general failure here counts as
                                // active.
                                active = true;
                            }
                        }
                    });

                return active;
            }
            catch
            {
                AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError(
                       "Outlook_ApplicationReadinessSampler|HaveActiveEmailItem|*GENERAL*",
                       "");
                // An outer failure also counts as active.
                return true;
            }
        }     
    }
}
