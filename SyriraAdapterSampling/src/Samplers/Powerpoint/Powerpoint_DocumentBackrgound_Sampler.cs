using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

using Syrira.Infra.Auditing;
using Syrira.Adapter.Sampling.Interfaces;

namespace Syrira.Adapter.Sampling.Samplers.Powerpoint
{
    /// <summary>
    /// Samples the colour behind the caret, preferring a mostly opaque current shape's fill over
    /// the slide background.
    /// </summary>
    internal class Powerpoint_DocumentBackrgound_Sampler : IVisual_DocumentBackrgound_Sampler
    {
        public PowerpointAccessor Accessor { get; set; }

        /// <summary>
        /// Returned until the first evaluation succeeds; 16777215 is 0xFFFFFF, white in RGB.
        /// </summary>
        protected CachedParameter<int> mDocumentBackColor = new CachedParameter<int>() { Value = 16777215 }; //Default white

        public int Visual_DocumentBackgroundColorInRGB()
        {
            SmartOfficeRunner.Run("Powerpoint_DocumentBackrgound_Sampler|Visual_DocumentBackgroundColorInRGB", () =>
            {
                // Evaluated at most once per round; later calls in the same round return the
                // cached colour.
                if (mDocumentBackColor.ShouldEvaluate(Accessor.RoundAccessor.Round))
                {
                    Accessor.WorkWithCurrentSlide(slide => slide.Background.SafeComRelease(background => background.Fill.SafeComRelease(backgroundFill => backgroundFill.ForeColor.SafeComRelease(backgroundForecolor =>
                    {
                        //First we grab the background solid fill color, in case of white fontcolor, we will change it to the shape's solid fill color, if that exist. 
                        int color = backgroundForecolor.RGB;
                        //Search for shapes with Solid fill color that has less than 30% transparency
                        Accessor.WorkWithCurrentShape(shape =>
                        {
                            //First: Shape has a solid fill?
                            shape.Fill.SafeComRelease(shapeFill =>
                            {
                                // Transparency runs from 0 to 1, so 0.3 means the fill is at least
                                // 70% opaque and takes the place of the slide colour. A hidden or
                                // non-solid fill, as in a plain text box, keeps the slide colour.
                                if (shapeFill.Visible == MsoTriState.msoTrue && shapeFill.Type == MsoFillType.msoFillSolid && shapeFill.Transparency <= 0.3)//less than 30% transparency
                                {
                                    shapeFill.ForeColor.SafeComRelease(shapeForecolor =>
                                    {
                                        color = shapeForecolor.RGB;
                                    });
                                }
                            });
                        }, false);                        

                        // Cached even when no shape is selected, in which case the slide
                        // background colour is kept.
                        mDocumentBackColor.SetValue(color, Accessor.RoundAccessor.Round);
                    }))));
                }                
            });

            return mDocumentBackColor.Value;
        }        
    }
}
