/*
 * Samples the active presentation's full path as the document name and caches it per round.
 * PowerPoint is queried only when the cache asks for a fresh value and a window is active.
 */
using Syrira.Adapter.Sampling.Interfaces;

using Microsoft.Office.Interop.PowerPoint;

namespace Syrira.Adapter.Sampling.Samplers.Powerpoint
{
    internal class Powerpoint_DocumentName_Sampler : IScoping_DocumentName_Sampler
    {
        protected CachedParameter<string> mDocumentName = new CachedParameter<string>();

        public PowerpointAccessor Accessor { get; set; }

        public string Scoping_DocumentName()
        {
            SmartOfficeRunner.Run("Powerpoint_DocumentName_Sampler|Scoping_DocumentName", () =>
            {
                // Without an active window nothing is read, and whatever the cache last stored is
                // returned unchanged.
                if (mDocumentName.ShouldEvaluate(Accessor.RoundAccessor.Round) && Accessor.HasActiveWindow())
                {
                    Accessor.Application.ActivePresentation.SafeComRelease(presentation =>
                    {
                        string documentName = presentation.FullName;
                        mDocumentName.SetValue(documentName, Accessor.RoundAccessor.Round);
                    });
                }
            });
            return mDocumentName.Value;
        }

		public string Scoping_MainEmailRecipientName() => string.Empty;        
    }
}
