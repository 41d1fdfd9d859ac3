using System;

namespace Syrira.Adapter.Sampling.Interfaces
{
  /// <summary>
  /// Returns the full document text; a host may return empty.
  /// </summary>
  interface ITextual_MainDocumentEntireText_Sampler
  {
    String Textual_MainDocumentEntireText();
  }
}
