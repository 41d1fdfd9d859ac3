/*
 * Returns an empty string for every editing part, so PowerPoint contributes no editing-part text.
 */
using Syrira.Adapter.Sampling.Interfaces;

using SuggestionMakerWcfRef = Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;

namespace Syrira.Adapter.Sampling.Samplers.Powerpoint
{
    internal class Powerpoint_DocumentEditingPartsText_Sampler : ITextual_DocumentEditingPartsText_Sampler
    {
        public string Textual_DocumentEditingPartCurrentText(SuggestionMakerWcfRef.DocumentEditingPart editingPart) => string.Empty;
    }
}
