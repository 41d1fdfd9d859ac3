/*
 * Reports the caret position as the end offset of the current Word selection, read at most once
 * per sampling round and cached against Accessor.Round.
 */
using Microsoft.Office.Interop.Word;
using Syrira.Adapter.Sampling.Interfaces;

namespace Syrira.Adapter.Sampling.Samplers.WordAndOutlook
{
    class WordAndOutlook_ScopingTextSelectionSampler : IScoping_TextSelection_Sampler
    {
        internal IInteropSelectionAccessor Accessor { get; set; }

        protected CachedParameter<int> mSelectionEnd = new CachedParameter<int>();
        public int Scoping_CurrentCaretIndexInDocument()
        {
            if (mSelectionEnd.ShouldEvaluate(Accessor.Round))
            {
                SmartOfficeRunner.Run("WordAndOutlook_ScopingTextSelectionSampler|Scoping_CurrentCaretIndexInDocument", () =>
                {
                    Accessor.WorkWithSelection((selection) =>
                    {
                        // End is the character offset just after the selection, so text selected
                        // from 5 to 12 reports 12. With a collapsed selection End equals Start.
                        int selection_end = selection.End;
                        mSelectionEnd.SetValue(selection_end, Accessor.Round);
                    });
                });
            }
            return mSelectionEnd.Value;
        }
    }
}
