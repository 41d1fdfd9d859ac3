namespace Syrira.Adapter.Sampling.Interfaces
{
  /// <summary>
  /// Puts an accepted suggestion into the host document at the caret.
  /// </summary>
  interface ITextual_ApplicationText_Insertor
  {
    /// <summary>
    /// replacementArgs describes the typed prefix to remove before text is inserted.
    /// </summary>
    bool Textual_InsertTextIntoCurrentCaret(string text, PrefixReplacementArgs replacementArgs);
    void Textual_RemoveLastTypedSpaceCharacter();
  }
}
