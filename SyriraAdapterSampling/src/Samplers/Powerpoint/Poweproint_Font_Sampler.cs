/*
 * Reads the font of the current PowerPoint text selection and caches the results per sampling
 * round, so repeated queries within a round reuse one COM lookup. Name and italic share
 * EvaluateFontData, which fills name, size and italic together from the TextRange2 that
 * PowerpointAccessor supplies. Size has its own lighter path that reads only Font2.Size. Every COM
 * read runs inside SmartOfficeRunner.Run with a tag naming the sampler and the step.
 */
using Syrira.Adapter.Sampling.Interfaces;
using Microsoft.Office.Core;

namespace Syrira.Adapter.Sampling.Samplers.Powerpoint
{
    internal class Poweproint_Font_Sampler : IVisual_Font_Sampler
    {
        /// <summary>
        /// Every Visual_ method dereferences this, so it must be set before the first call; its
        /// RoundAccessor.Round is the key each cached value is checked and stored against.
        /// </summary>
        public PowerpointAccessor Accessor { get; set; }

        protected CachedParameter<string> mFontName = new CachedParameter<string>();
        protected CachedParameter<bool> mFontItalic = new CachedParameter<bool>();
        protected CachedParameter<float> mFontSize = new CachedParameter<float>();
        protected CachedParameter<int> mFontColor = new CachedParameter<int>();

        public string Visual_FontName()
        {
            // EvaluateFontData also stores size and italic for this round as a side effect of
            // fetching the name.
            if (mFontName.ShouldEvaluate(Accessor.RoundAccessor.Round))
            {
                EvaluateFontData();
            }
            return mFontName.Value;
        }

        public float Visual_FontSize()
        {
            if (mFontSize.ShouldEvaluate(Accessor.RoundAccessor.Round))
            {
                // Reads only Font2.Size rather than running the full EvaluateFontData pass; if no
                // text is selected the inner delegate never runs and no value is set this round.
                SmartOfficeRunner.Run(
                    "Poweproint_Font_Sampler|EvaluateFontSize",
                    delegate
                    {
                        Accessor.WorkWithTextRange(delegate(TextRange2 range)
                        {
                            range.Font.SafeComRelease(delegate(Font2 font)
                            {
                                mFontSize.SetValue(font.Size, Accessor.RoundAccessor.Round);
                            });
                        });
                    }
                );
            }
            return mFontSize.Value;
        }

        public bool Visual_IsFontItalic()
        {
            if (mFontItalic.ShouldEvaluate(Accessor.RoundAccessor.Round))
            {
                EvaluateFontData();
            }
            return mFontItalic.Value;
        }

        public int Visual_FontColorInRGB()
        {
            return -1;
        }

        private void EvaluateFontData()
        {
            SmartOfficeRunner.Run(
                "Poweproint_Font_Sampler|EvaluateFontData",
                delegate
                {
                    Accessor.WorkWithTextRange(delegate(TextRange2 range)
                    {
                        range.Font.SafeComRelease(delegate(Font2 font)
                        {
                            range.ParagraphFormat.SafeComRelease(delegate(ParagraphFormat2 paragraph)
                                         {
                                             // Left-to-right paragraphs take the regular font
                                             // name; any other direction, such as right-to-left,
                                             // takes the complex-script font name, which is the
                                             // one applied to those scripts.
                                             if (paragraph.TextDirection == MsoTextDirection.msoTextDirectionLeftToRight)
                                             {
                                                 mFontName.SetValue(font.Name, Accessor.RoundAccessor.Round);
                                             }
                                             else
                                             {
                                                 mFontName.SetValue(font.NameComplexScript, Accessor.RoundAccessor.Round);
                                             }
                                             mFontSize.SetValue(font.Size, Accessor.RoundAccessor.Round);
                                             // Italic is true only for msoTrue, so msoFalse and a
                                             // mixed selection that is only partly italic
                                             // (msoTriStateMixed) both yield false.
                                             mFontItalic.SetValue(font.Italic == MsoTriState.msoTrue, Accessor.RoundAccessor.Round);
                                         });
                        });
                    });
                }
            );
        }
    }
}
