using Syrira.Adapter.Sampling.Interfaces;

namespace Syrira.Adapter.Sampling.Samplers.Outlook
{
    /// <summary>
    /// Reports a fixed white background for Outlook compose windows.
    /// </summary>
    class Outlook_DocumentBackgroundSampler : IVisual_DocumentBackrgound_Sampler
    {
        protected CachedParameter<int> mDocumentBackColor = new CachedParameter<int>() {
           Value = 16777215
        };

        public int Visual_DocumentBackgroundColorInRGB()
        {            
            // 16777215 is 0xFFFFFF, white as an RGB integer.
            return 16777215; // ALWAYS WHITE
        }
    }
}
