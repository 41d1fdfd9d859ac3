using System.Windows.Media;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Adapter.Sampling.Samplers.Telneren
{
  /// <summary>
  /// Reduces the editor background to one of two colours, white for bright and black for anything
  /// else, so callers only ever see 0xffffff or 0x000000.
  /// </summary>
  internal class Telneren_SelectionBased_DocumentBackgroundSampler : IVisual_DocumentBackrgound_Sampler
  {
    private const int WHITE = 0xffffff;
    private const int BLACK = 0x000000;
    /// <summary>
    /// Starts as BLACK, so a read before the first evaluation, or after a failed one, reports a
    /// dark background.
    /// </summary>
    public CachedParameter<int> Background = new CachedParameter<int> {Value = BLACK};

  #region IVisual_DocumentBackrgound_Sampler Members

    public TelnerenAccessor Accessor { get; set; }

    public int Visual_DocumentBackgroundColorInRGB()
    {
      if (Background.ShouldEvaluate(Accessor.Round))
      {
        SmartOfficeRunner.Run(GetType().Name + "|Visual_DocumentBackgroundColorInRGB",
                              () =>
                                      Accessor.Document.CrossThreadExecute(
                                          () =>
                                              {
                                                // Only a solid colour brush can be judged. Gradient,
                                                // image or null backgrounds fail this cast and fall
                                                // through to BLACK.
                                                var brushBackgroud = Accessor.Document.Background as SolidColorBrush;
                                                if (brushBackgroud != null && brushBackgroud.IsBrushBrightColored())
                                                  {
                                                    Background.SetValue(WHITE, Accessor.Round);
                                                  }
                                                else
                                                  {
                                                    Background.SetValue(BLACK, Accessor.Round);
                                                  }
                                              })
            );
      }
      return Background.Value;
    }

  #endregion
  }
}
