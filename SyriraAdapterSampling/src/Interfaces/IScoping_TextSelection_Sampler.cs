namespace Syrira.Adapter.Sampling.Interfaces
{
  /// <summary>
  /// Gives the caret's character offset in the document.
  /// </summary>
  interface IScoping_TextSelection_Sampler
  {
    int Scoping_CurrentCaretIndexInDocument();
  }
}
