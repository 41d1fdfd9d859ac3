namespace Syrira.Adapter.Sampling.Interfaces
{
  /// <summary>
  /// Returns the background colour as an RGB int.
  /// </summary>
  interface IVisual_DocumentBackrgound_Sampler
  {
      int Visual_DocumentBackgroundColorInRGB();
  }
}
