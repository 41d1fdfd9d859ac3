/*
 * Reads the font name, size and italic state of the Word selection and caches them per sampling
 * round. All three getters share EvaluateFontData, which reads the selection's Font once and
 * stores all three values with the current Accessor.Round. Whichever getter runs first in a round
 * therefore fills the other two caches, and those getters then return without another COM read.
 * Accessor must be set before any getter is called.
 */
using System;
using Microsoft.Office.Interop.Word;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Infra.CommonUtilities;

namespace Syrira.Adapter.Sampling.Samplers.WordAndOutlook
{
    class WordAndOutlook_FontSampler : IVisual_Font_Sampler
    {
        internal IInteropSelectionAccessor Accessor { get; set; }

        protected CachedParameter<String> mFontName = new CachedParameter<String>();
        public String Visual_FontName()
        {
            if (mFontName.ShouldEvaluate(Accessor.Round))
                EvaluateFontData();
            return mFontName.Value;
        }

        protected CachedParameter<Boolean> mFontItalic = new CachedParameter<Boolean>();
        protected CachedParameter<float> mFontSize = new CachedParameter<float>();
        protected CachedParameter<WdColor> mFontColor = new CachedParameter<WdColor>();
        public float Visual_FontSize()
        {
            if (mFontSize.ShouldEvaluate(Accessor.Round))
                EvaluateFontData();
            return mFontSize.Value;
        }

        public bool Visual_IsFontItalic()
        {
            if (mFontItalic.ShouldEvaluate(Accessor.Round))
                EvaluateFontData();
            return mFontItalic.Value;
        }

        public int Visual_FontColorInRGB()
        {
            return -1;
        }

        private void EvaluateFontData()
        {
            SmartOfficeRunner.Run("WordAndOutlook_FontSampler|EvaluateFontData", () =>
            {
                Accessor.WorkWithSelection((selection) =>
                {
                    selection.Font.SafeComRelease((Font font) =>
                    {
                        String name = font.Name;
                        float size = font.Size;
                        float MAXSIZE = 150;
                        // A size above 150 is not stored as read; the previously cached size is
                        // written back instead. So a reading of 200 leaves whatever size an
                        // earlier evaluation accepted.
                        if (size > MAXSIZE)
                            size = mFontSize.Value;
                        // Italic is a COM int rather than a bool: -1 is true, 0 false, and a
                        // selection of mixed italic gives wdUndefined, which counts as not italic.
                        Boolean italic = font.Italic == -1;
                        // All three caches are stamped with the same round, which is what lets one
                        // evaluation answer every getter until the round changes.
                        mFontName.SetValue(name, Accessor.Round);
                        mFontSize.SetValue(size, Accessor.Round);
                        mFontItalic.SetValue(italic, Accessor.Round);
                    });
                });
            });
        }
    }
}
