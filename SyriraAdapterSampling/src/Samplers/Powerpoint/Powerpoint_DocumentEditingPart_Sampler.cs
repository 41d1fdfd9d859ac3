/*
 * Reports PowerPoint's editing part as a fixed NonText value, without reading anything from the
 * presentation or the accessor.
 */
using Syrira.Adapter.Sampling.Interfaces;

using SuggestionMakerWcfRef = Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;

namespace Syrira.Adapter.Sampling.Samplers.Powerpoint
{
    internal class Powerpoint_DocumentEditingPart_Sampler : IScoping_DocumentEditingPart_Sampler
    {
        public PowerpointAccessor Accessor { get; set; }

        public SuggestionMakerWcfRef.DocumentEditingPart Scoping_EditingPart()
        {
            return SuggestionMakerWcfRef.DocumentEditingPart.NonText;
        }
    }
}
