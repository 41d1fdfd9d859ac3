using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;
using Syrira.Adapter.Sampling.Interfaces;

namespace Syrira.Adapter.Sampling.Samplers.WordAndOutlook
{
    internal partial class WordAndOutlook_DocumentEditingPartTextSampler : ITextual_DocumentEditingPartsText_Sampler
    {
        internal IInteropSelectionAccessor Accessor
        {
            get;
            set;
        }
        
        /// <summary>
        /// Text is cached per Accessor.Round, so within one round the first result is returned even
        /// if a different editingPart is passed later.
        /// </summary>
        public string Textual_DocumentEditingPartCurrentText(DocumentEditingPart editingPart)
        {
            if (mTextInEditingPart.ShouldEvaluate(Accessor.Round))
            {
                // Unknown returns an empty string without touching the cache, so a later call in
                // the same round can still evaluate.
                if (editingPart == DocumentEditingPart.Unknown)
                {
                    return string.Empty;
                }
                
                SmartOfficeRunner.Run(
                    "WordAndOutlook_DocumentEditingPartTextSampler|Textual_DocumentEditingPartCurrentText",
                    () =>
                    {
                        Accessor.WorkWithSelection(selection =>
                        {
                            var textInEditingPart = GetEditingPartCurrentText(selection, editingPart);
                            mTextInEditingPart.SetValue(textInEditingPart, Accessor.Round);
                        });
                    });
            }
            return mTextInEditingPart.Value;
        }
        
        protected CachedParameter<string> mTextInEditingPart = new CachedParameter<string>();
    }
}
