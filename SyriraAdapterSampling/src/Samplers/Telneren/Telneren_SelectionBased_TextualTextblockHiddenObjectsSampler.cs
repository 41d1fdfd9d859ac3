/*
 * Answers hidden-object queries with fixed results: no hidden objects, whatever insideATable is,
 * and an empty lockdown string, without reading the document.
 */
using Syrira.Adapter.Sampling.Interfaces;

namespace Syrira.Adapter.Sampling.Samplers.Telneren
{
    internal class Telneren_SelectionBased_TextualTextblockHiddenObjectsSampler : ITextual_Textblock_HiddenObjects_Sampler
    {
        #region ITextual_Textblock_HiddenObjects_Sampler Members

        public bool Textual_Current_Textblock_HavingHiddenObjects(bool insideATable)
        {
            return false;
        }

        public string Textual_Current_Textblock_LockdownString()
        {
            return string.Empty;
        }

        #endregion
    }
}
