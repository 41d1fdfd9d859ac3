/*
 * Supplies the text of the shape given by Accessor.WorkWithCurrentShape as the current text block,
 * cached per round. Only that block is read: the previous and next accessors return an empty
 * string and index -1, and the current index is fixed at 1. Rotated shapes yield an empty string.
 * Otherwise the shape's TextFrame2 text is stored with carriage returns turned into line feeds.
 */
using System;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Infra.CommonExtensions;
using Microsoft.Office.Interop.PowerPoint;

namespace Syrira.Adapter.Sampling.Samplers.Powerpoint
{
    internal class Powerpoint_Textblock_Sampler : ITextual_Textblock_Sampler
    {
        public PowerpointAccessor Accessor { get; set; }

        public string Textual_Previous_Textblock_Text()
        {
            return string.Empty;
        }

        public int Textual_Previous_Textblock_Index()
        {
            return -1;
        }

        /// <summary>
        /// Holds the last text read with its round; Value is returned even when this call did not
        /// refresh it.
        /// </summary>
        public CachedParameter<string> mTextblockText = new CachedParameter<string>();

        public string Textual_Current_Textblock_Text()
        {
            SmartOfficeRunner.Run(
                "Powerpoint_Textblock_Sampler|Textual_Current_Textblock_Text",
                () =>
                    {
                        if (mTextblockText.ShouldEvaluate(Accessor.RoundAccessor.Round))
                        {
                            Accessor.WorkWithCurrentShape(
                                shape =>
                                    {
                                        float rotation = shape.Rotation;
                                        
                                        // Shapes turned more than 5 degrees either way read as
                                        // empty. For example, 3 or 357 pass, while 90 or 180 give
                                        // an empty string; exactly 5 and exactly 355 also pass.
                                        if (rotation > 5 && rotation < 355)
                                        {
                                            mTextblockText.SetValue(string.Empty, Accessor.RoundAccessor.Round);
                                            return;
                                        }
                                        

                                        // TextFrame2 and then its TextRange are each taken through
                                        // SafeComRelease.
                                        shape.TextFrame2.SafeComRelease(
                                            frame => frame.TextRange.SafeComRelease(
                                                range => 
                                        {
                                            string text = range.Text;
                                            if (text.WithStringContent())
                                            {
                                                // Every \r becomes \n, so "a\rb" is stored as "a\nb"
                                                // and paragraph breaks read as line feeds.
                                                text = text.Replace("\r", "\n");
                                            }
                                            // Empty text is cached too, so an earlier round's text
                                            // is not returned for an empty shape.
                                            mTextblockText.SetValue(text, Accessor.RoundAccessor.Round);
                                        }));
                                    },
                                true);
                        }
                    });
            return mTextblockText.Value;
        }

        public int Textual_Current_Textblock_Index()
        {
            return 1;
        }

        public string Textual_Next_Textblock_Text()
        {
            return string.Empty;
        }

        public int Textual_Next_Textblock_Index()
        {
            return -1;
        }
    }
}
