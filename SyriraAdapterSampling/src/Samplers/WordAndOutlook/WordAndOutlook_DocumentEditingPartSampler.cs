using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;
using Syrira.Adapter.Sampling.Interfaces;

namespace Syrira.Adapter.Sampling.Samplers.WordAndOutlook
{
    internal class WordAndOutlook_DocumentEditingPartSampler : IScoping_DocumentEditingPart_Sampler
    {
        internal IInteropSelectionAccessor Accessor
        {
            get;
            set;
        }
        
        /// <summary>
        /// The editing part is recomputed only when the cache says the current Accessor.Round needs
        /// it. Otherwise the cached value from that round is returned.
        /// </summary>
        public DocumentEditingPart Scoping_EditingPart()
        {
            if (mEditingDocumentType.ShouldEvaluate(Accessor.Round))
            {
                SmartOfficeRunner.Run(
                    "WordAndOutlook_DocumentEditingPartSampler|Scoping_EditingPart",
                    () =>
                    {
                        Accessor.WorkWithSelection(selection =>
                        {
                            var editingPart = GetEditingPart(selection);
                            mEditingDocumentType.SetValue(editingPart, Accessor.Round);
                        });
                    });
            }
            return mEditingDocumentType.Value;
        }

        /// <summary>
        /// The checks run in a fixed order and the first match wins. For example, a table inside a
        /// header reports Header, and a shape inside a table cell reports ObjectDialogView, not
        /// Table. Anything unmatched falls back to MainDocument.
        /// </summary>
        public DocumentEditingPart GetEditingPart(Microsoft.Office.Interop.Word.Selection selection)
        {
            if ((bool)selection.Information[Microsoft.Office.Interop.Word.WdInformation.wdInMasterDocument])
            {
                mEditingDocumentType.SetValue(DocumentEditingPart.MainDocument, Accessor.Round);
                return mEditingDocumentType.Value;
            }
            if ((bool)selection.Information[Microsoft.Office.Interop.Word.WdInformation.wdInCommentPane])
            {
                mEditingDocumentType.SetValue(DocumentEditingPart.Comment, Accessor.Round);
                return mEditingDocumentType.Value;
            }
            if ((bool)selection.Information[Microsoft.Office.Interop.Word.WdInformation.wdInHeaderFooter])
            {
                if (selection.HeaderFooter.IsHeader)
                {
                    mEditingDocumentType.SetValue(DocumentEditingPart.Header, Accessor.Round);
                }
                else
                {
                    mEditingDocumentType.SetValue(DocumentEditingPart.Footer, Accessor.Round);
                }

                return mEditingDocumentType.Value;
            }
            // Both a footnote itself and the footnote/endnote pane map to NoteWindow.
            if ((bool)selection.Information[Microsoft.Office.Interop.Word.WdInformation.wdInFootnote] ||
                (bool)selection.Information[Microsoft.Office.Interop.Word.WdInformation.wdInFootnoteEndnotePane])
            {
                mEditingDocumentType.SetValue(DocumentEditingPart.NoteWindow, Accessor.Round);
                return mEditingDocumentType.Value;
            }
            // A selected frame or any shape in the selection counts as object editing.
            if ((bool)selection.Information[Microsoft.Office.Interop.Word.WdInformation.wdFrameIsSelected] ||
                selection.ShapeRange.Count > 0)
            {
                mEditingDocumentType.SetValue(DocumentEditingPart.ObjectDialogView, Accessor.Round);
                return mEditingDocumentType.Value;
            }
            if ((bool)selection.Information[Microsoft.Office.Interop.Word.WdInformation.wdWithInTable])
            {
                mEditingDocumentType.SetValue(DocumentEditingPart.Table, Accessor.Round);
                return mEditingDocumentType.Value;
            }

            mEditingDocumentType.SetValue(DocumentEditingPart.MainDocument, Accessor.Round);
            return mEditingDocumentType.Value;
        }

        protected CachedParameter<DocumentEditingPart> mEditingDocumentType = new CachedParameter<DocumentEditingPart>();
    }
}
