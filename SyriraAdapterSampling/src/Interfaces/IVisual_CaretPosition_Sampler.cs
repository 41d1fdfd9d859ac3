using System.Drawing;

namespace Syrira.Adapter.Sampling.Interfaces
{
  /// <summary>
  /// Reports the caret's screen position and its height.
  /// </summary>
  interface IVisual_CaretPosition_Sampler
  {
    Point Visual_CaretPosition();

    int Visual_CaretHeight();
  }
}
