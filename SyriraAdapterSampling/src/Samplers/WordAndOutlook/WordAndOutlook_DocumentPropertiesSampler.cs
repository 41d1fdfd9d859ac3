/*
 * Reports three visual properties of the Word selection: whether it lies in a table, its paragraph
 * alignment and its zoom percentage. Each value is cached once per sampling round. Every getter
 * compares its own CachedParameter against Accessor.Round, and only when a new round has begun
 * does it read Word through Accessor.WorkWithSelection inside SmartOfficeRunner.Run and store the
 * value tagged with that round. Later calls in the same round return the stored value without
 * touching Word, so Accessor must be set before any getter runs.
 */
using Microsoft.Office.Interop.Word;
using Syrira.Adapter.Sampling.Interfaces;

namespace Syrira.Adapter.Sampling.Samplers.WordAndOutlook
{
    class WordAndOutlook_DocumentPropertiesSampler : IVisual_DocumentProperties_Sampler
    {
        internal IInteropSelectionAccessor Accessor { get; set; }

        /// <summary>
        /// Alignment cache for Visual_Alignment. The three caches here are independent, so
        /// refreshing one getter leaves the others to refresh on their own call.
        /// </summary>
        protected CachedParameter<WdParagraphAlignment> mAlignment = new CachedParameter<WdParagraphAlignment>();
        public bool Visual_InsideATable()
        {
            if (mInsideATable.ShouldEvaluate(Accessor.Round))
            {
                SmartOfficeRunner.Run("WordAndOutlook_DocumentPropertiesSampler|Visual_InsideATable", () =>
                {
                    Accessor.WorkWithSelection((selection) =>
                    {
                        // Information returns an object, so the table flag is unboxed to bool. A
                        // selection inside a table gives true.
                        bool inside_table = (bool)selection.Information[WdInformation.wdWithInTable];
                        mInsideATable.SetValue(inside_table, Accessor.Round);
                    });
                });
            }
            return mInsideATable.Value;
        }

        protected CachedParameter<bool> mInsideATable = new CachedParameter<bool>();
        public WdParagraphAlignment Visual_Alignment()
        {
            if (mAlignment.ShouldEvaluate(Accessor.Round))
            {
                SmartOfficeRunner.Run("WordAndOutlook_DocumentPropertiesSampler|Visual_Alignment", () =>
                {
                    Accessor.WorkWithSelection((selection) =>
                    {
                        WdParagraphAlignment paragraph_alignment = selection.ParagraphFormat.Alignment;
                        mAlignment.SetValue(paragraph_alignment, Accessor.Round);
                    });
                });
            }
            return mAlignment.Value;
        }

        protected CachedParameter<int> mZoomFactor = new CachedParameter<int>();
        public int Visual_ZoomFactorInPercentage()
        {
            if (mZoomFactor.ShouldEvaluate(Accessor.Round))
            {
                SmartOfficeRunner.Run("WordAndOutlook_DocumentPropertiesSampler|Visual_ZoomFactorInPercentage", () =>
                {
                    Accessor.WorkWithSelection((selection) =>
                    {
                        // The zoom comes back as an object holding a whole percentage, for example
                        // 100 for actual size or 150 for one and a half times.
                        int zoom_factor_percentage = (int)selection.Information[WdInformation.wdZoomPercentage];
                        mZoomFactor.SetValue(zoom_factor_percentage, Accessor.Round);
                    });
                });
            }
            return mZoomFactor.Value;
        }
    }
}
