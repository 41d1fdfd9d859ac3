/*
 * Answers the editing-part text query with an empty string for every part, without touching the
 * document.
 */
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using Syrira.Infra.CommonExtensions;
using System.Windows.Controls;
using System.Windows;
using Syrira.Adapter.Sampling.Samplers;

namespace Syrira.Adapter.Sampling.Samplers.Telneren
{
    internal class Telneren_SelectionBased_DocumentEditingPartTextSampler : ITextual_DocumentEditingPartsText_Sampler
    {
        internal TelnerenAccessor Accessor { get; set; }

        #region ITextual_DocumentEditingPartsText_Sampler Members

        protected CachedParameter<string> mTextInEditingPart = new CachedParameter<string>();
        /// <summary>
        /// editingPart is not examined, so even DisplayRow, the part the editing-part sampler
        /// reports, yields an empty string.
        /// </summary>
        public string Textual_DocumentEditingPartCurrentText(DocumentEditingPart editingPart)
        {
            return string.Empty;
        }

        #endregion
    }
}
