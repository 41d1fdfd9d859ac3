using System;

namespace Syrira.Adapter.Sampling.Interfaces
{
  /// <summary>
  /// Reads font attributes at the caret.
  /// </summary>
  interface IVisual_Font_Sampler
  {
    String Visual_FontName();
    float Visual_FontSize();
    bool Visual_IsFontItalic();
    /// <summary>
    /// Returns the font colour as an RGB int.
    /// </summary>
    int Visual_FontColorInRGB();
  }
}
