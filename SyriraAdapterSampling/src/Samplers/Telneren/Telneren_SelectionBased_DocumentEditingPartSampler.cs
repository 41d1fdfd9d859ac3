/*
 * Always reports DisplayRow as the part of the document being edited, holding no state and never
 * reading the document or the caret.
 */
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;

namespace Syrira.Adapter.Sampling.Samplers.Telneren
{
    internal class Telneren_SelectionBased_DocumentEditingPartSampler : IScoping_DocumentEditingPart_Sampler
    {
        #region IScoping_DocumentEditingPart_Sampler Members

        public DocumentEditingPart Scoping_EditingPart()
        {
            return DocumentEditingPart.DisplayRow;
        }

        #endregion
    }
}
