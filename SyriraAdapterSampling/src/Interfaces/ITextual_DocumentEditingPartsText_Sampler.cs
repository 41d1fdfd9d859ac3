using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;

namespace Syrira.Adapter.Sampling.Interfaces
{
  /// <summary>
  /// Returns the text of the given editing part.
  /// </summary>
  interface ITextual_DocumentEditingPartsText_Sampler
  {
    string Textual_DocumentEditingPartCurrentText(DocumentEditingPart editingPart);
  }
}
