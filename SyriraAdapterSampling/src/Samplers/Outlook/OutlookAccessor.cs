/*
 * Gives samplers access to the Word editor, its selection and the mail item in Outlook's active
 * window. Each Work method takes Outlook.ActiveWindow() and checks it first as an item window
 * (Inspector); unless IsInOutlook2010Mode is set, it then checks the main window (Explorer) for an
 * inline reply. It runs the caller's action on what it finds through SafeComRelease. For any other
 * window the action is not run.
 */
using System;
using Syrira.Adapter.Sampling.Samplers.WordAndOutlook;
using Syrira.Infra.CommonExtensions;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.Word;
using Application = Microsoft.Office.Interop.Outlook.Application;
using Selection = Microsoft.Office.Interop.Word.Selection;

namespace Syrira.Adapter.Sampling.Samplers.Outlook
{
    internal class OutlookAccessor : IInteropSelectionAccessor
    {
        public Application Outlook { get; set; }
        public Application_Round_Accessor RoundAccessor { get; set; }
        /// <summary>
        /// Read through RoundAccessor on every access, so RoundAccessor must be set; Create sets
        /// it.
        /// </summary>
        public long Round { get { return RoundAccessor.Round; } }

        /// <summary>
        /// Defaults to false; when true, both Work methods look only at Inspector windows and never
        /// at Explorer inline replies.
        /// </summary>
        public bool IsInOutlook2010Mode { get; set; }

        public static OutlookAccessor Create(Application outlook, Application_Round_Accessor roundAccessor)
        {
            return new OutlookAccessor {Outlook = outlook, RoundAccessor = roundAccessor};
        }

        private OutlookAccessor()
        {
        }

        public void WorkWithSelection(Action<Selection> action)
        {
            // Nests three steps: the current Word editor, its Application through
            // SafeComUseWithoutRelease, then that application's Selection, which is handed to
            // action.
            WorkWithCurrentWordEditor(
                wordEditor => wordEditor.Application.SafeComUseWithoutRelease(
                    application => application.Selection.SafeComRelease(action)));
        }

        public void WorkWithCurrentWordEditor(Action<Document> action)
        {
            Outlook.ActiveWindow().SafeComRelease(window =>
                {
                    var currentInspector = window as Inspector;
                    if (currentInspector != null)
                    {
                        // WordEditor is typed as object; a non-Document editor casts to null and
                        // the action is skipped.
                        var document = currentInspector.WordEditor as Document;
                        if (document != null) document.SafeComRelease(action);
                    }
                    else if (!IsInOutlook2010Mode)
                    {
                        var explorer = window as Explorer;
                        if (explorer != null)
                        {
                            // Null when no inline reply is open, and the action is then skipped.
                            var wordDocument = explorer.ActiveInlineResponseWordEditor as Document;
                            if (wordDocument != null) wordDocument.SafeComRelease(action);
                        }
                    }
                });
        }

        public void WorkWithActiveMailItem(Action<MailItem> action)
        {
            Outlook.ActiveWindow().SafeComRelease(window =>
                {
                    var currentInspector = window as Inspector;
                    // CurrentItem can be any item type; a non-mail item becomes null through the
                    // as cast before SafeComRelease.
                    if (currentInspector != null)
                    {
                        (currentInspector.CurrentItem as MailItem).SafeComRelease(action);
                    }
                    else if (!IsInOutlook2010Mode)
                    {
                        var explorer = window as Explorer;
                        if (explorer != null) (explorer.ActiveInlineResponse as MailItem).SafeComRelease(action);
                    }
                });
        }
    }
}
