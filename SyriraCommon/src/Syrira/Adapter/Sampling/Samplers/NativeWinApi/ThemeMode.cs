namespace Syrira.Adapter.Sampling.Samplers.NativeWinApi
{
  /// <summary>
  /// The brightness of the host's theme.
  /// </summary>
  public enum ThemeMode
  {
    Bright,
    Dark
  }
}
