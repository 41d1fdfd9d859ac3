/*
 * Samples table membership, paragraph alignment and view zoom from PowerPoint, each cached per
 * round in its own CachedParameter. Each getter re-reads PowerPoint only when ShouldEvaluate
 * allows it for the current round; otherwise it returns the stored value as is. PowerPoint's
 * Office-wide paragraph alignment is translated into Word's alignment enumeration, so callers see
 * one alignment type across applications.
 */
using Syrira.Adapter.Sampling.Interfaces;

using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

using WordAlignment = Microsoft.Office.Interop.Word.WdParagraphAlignment;

namespace Syrira.Adapter.Sampling.Samplers.Powerpoint
{
    internal class Powerpoint_DocumentProperties_Sampler : IVisual_DocumentProperties_Sampler
    {
        public PowerpointAccessor Accessor { get; set; }

        /// <summary>
        /// Holds the alignment already converted to Word's enumeration, not PowerPoint's own value.
        /// </summary>
        protected CachedParameter<WordAlignment> mAlignment = new CachedParameter<WordAlignment>();

        protected CachedParameter<bool> mInsideATable = new CachedParameter<bool>();

        protected CachedParameter<int> mZoomFactor = new CachedParameter<int>();


        public bool Visual_InsideATable()
        {
            SmartOfficeRunner.Run("Powerpoint_DocumentProperties_Sampler|Visual_InsideATable", () =>
            {
                if (mInsideATable.ShouldEvaluate(Accessor.RoundAccessor.Round))
                {
                    Accessor.WorkWithCurrentShape(shape =>
                    {
                        // HasTable is tri-state and only msoTrue counts, so msoFalse and every
                        // other state yield false.
                        bool insideATable = (shape.HasTable == MsoTriState.msoTrue);
                        mInsideATable.SetValue(insideATable, Accessor.RoundAccessor.Round);
                    }, false);
                }
            });

            return mInsideATable.Value;
        }

        public WordAlignment Visual_Alignment()
        {
            SmartOfficeRunner.Run("Powerpoint_DocumentProperties_Sampler|Visual_Alignment", () =>
            {
                if (mAlignment.ShouldEvaluate(Accessor.RoundAccessor.Round))
                {
                    // Reads the current text range's paragraph alignment and converts it before
                    // caching. If this callback does not run, SetValue is skipped and the prior
                    // cached alignment is returned.
                    Accessor.WorkWithTextRange(range => range.ParagraphFormat.SafeComRelease(format =>
                    {
                        MsoParagraphAlignment align = format.Alignment;
                        WordAlignment alignment = ConvertToWordAlignment(align);
                        mAlignment.SetValue(alignment, Accessor.RoundAccessor.Round);
                    }));
                }
            });

            return mAlignment.Value;
        }

        public int Visual_ZoomFactorInPercentage()
        {
            SmartOfficeRunner.Run("Powerpoint_DocumentProperties_Sampler|Visual_ZoomFactorInPercentage", () =>
            {
                // Zoom comes from the active window's view, so it is read only while a window is
                // active; otherwise the last cached zoom stands.
                if (mZoomFactor.ShouldEvaluate(Accessor.RoundAccessor.Round) && Accessor.HasActiveWindow())
                {
                    Accessor.Application.ActiveWindow.SafeComRelease(window =>
                    {
                        window.View.SafeComRelease(view =>
                        {
                            int zoom = view.Zoom;
                            mZoomFactor.SetValue(zoom, Accessor.RoundAccessor.Round);
                        });
                    });
                }
            });

            return mZoomFactor.Value;
        }

        /// <summary>
        /// Maps each PowerPoint paragraph alignment onto a Word alignment; it keeps no state and is
        /// also callable on its own.
        /// </summary>
        public WordAlignment ConvertToWordAlignment(MsoParagraphAlignment alignment)
        {
            switch (alignment)
            {
                // A range that mixes alignments is reported as centred, not left.
                case MsoParagraphAlignment.msoAlignMixed:
                    return WordAlignment.wdAlignParagraphCenter;
                case MsoParagraphAlignment.msoAlignLeft:
                    return WordAlignment.wdAlignParagraphLeft;
                case MsoParagraphAlignment.msoAlignCenter:
                    return WordAlignment.wdAlignParagraphCenter;
                case MsoParagraphAlignment.msoAlignRight:
                    return WordAlignment.wdAlignParagraphRight;
                case MsoParagraphAlignment.msoAlignJustify:
                    return WordAlignment.wdAlignParagraphJustify;
                case MsoParagraphAlignment.msoAlignDistribute:
                    return WordAlignment.wdAlignParagraphDistribute;
                // Thai distribute is folded into plain distribute on the Word side.
                case MsoParagraphAlignment.msoAlignThaiDistribute:
                    return WordAlignment.wdAlignParagraphDistribute;
                case MsoParagraphAlignment.msoAlignJustifyLow:
                    return WordAlignment.wdAlignParagraphJustifyLow;
                // Any value not listed above falls back to left alignment.
                default:
                    return WordAlignment.wdAlignParagraphLeft;
            }
        }
    }
}
