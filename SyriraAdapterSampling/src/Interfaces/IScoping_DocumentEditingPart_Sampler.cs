using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;

namespace Syrira.Adapter.Sampling.Interfaces
{
  /// <summary>
  /// Reports which part of the document holds the caret.
  /// </summary>
  interface IScoping_DocumentEditingPart_Sampler
  {
    DocumentEditingPart Scoping_EditingPart();
  }
}
