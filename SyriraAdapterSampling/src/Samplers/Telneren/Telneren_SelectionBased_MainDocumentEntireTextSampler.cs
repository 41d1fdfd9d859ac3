using Syrira.Adapter.Sampling.Interfaces;

namespace Syrira.Adapter.Sampling.Samplers.Telneren
{
  /// <summary>
  /// The editor never exposes its whole text; the result is always empty.
  /// </summary>
  internal class Telneren_SelectionBased_MainDocumentEntireTextSampler : ITextual_MainDocumentEntireText_Sampler
  {
  #region ITextual_MainDocumentEntireText_Sampler Members

    public TelnerenAccessor Accessor { get; set; }

    public string Textual_MainDocumentEntireText()
    {
      return string.Empty;
    }

  #endregion
  }
}
