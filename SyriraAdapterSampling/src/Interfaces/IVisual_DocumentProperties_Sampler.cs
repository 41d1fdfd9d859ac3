using Microsoft.Office.Interop.Word;

namespace Syrira.Adapter.Sampling.Interfaces
{
  /// <summary>
  /// Reads layout properties at the caret.
  /// </summary>
  interface IVisual_DocumentProperties_Sampler
  {
    bool Visual_InsideATable();

    WdParagraphAlignment Visual_Alignment();

    /// <summary>
    /// Zoom is a percentage, so 100 means unscaled.
    /// </summary>
    int Visual_ZoomFactorInPercentage();
 }
}
