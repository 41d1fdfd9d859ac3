using System.Globalization;
using System.Drawing;

namespace Syrira.Adapter.Sampling.Interfaces
{
  /// <summary>
  /// Reads window and input state from the OS rather than the document.
  /// </summary>
  interface IVisual_ApplicationNativeAttributes_Sampler
  {
    Point Visual_CursorPosition_ByReference();
    Rectangle Visual_WindowSizeAndPosition_ByReference();

    /// <summary>
    /// Returns the active keyboard input language.
    /// </summary>
    CultureInfo Visual_CurrentInputLanguage();
  }
}
