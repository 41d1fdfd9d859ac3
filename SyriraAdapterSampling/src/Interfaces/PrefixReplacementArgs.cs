namespace Syrira.Adapter.Sampling.Interfaces
{
  /// <summary>
  /// Describes text to strip just before the caret when a suggestion is inserted, so the typed
  /// prefix is replaced rather than repeated.
  /// </summary>
  public class PrefixReplacementArgs
  {
    public int StartIndexToRemoveString { get; set; }
    public int CharactersToRemove { get; set; }
    public string StringToRemove { get; set; }
  }
}
