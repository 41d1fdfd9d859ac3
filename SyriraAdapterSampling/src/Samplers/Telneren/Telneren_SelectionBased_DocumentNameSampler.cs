using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Adapter.Sampling.Samplers.Telneren
{
  /// <summary>
  /// Uses the editor's Tag as the document name, since the control holds no file name of its own.
  /// </summary>
  internal class Telneren_SelectionBased_DocumentNameSampler : IScoping_DocumentName_Sampler
  {
    private CachedParameter<string> mDocumentName = new CachedParameter<string>();

  #region IScoping_DocumentName_Sampler Members

    public TelnerenAccessor Accessor { get; set; }

    public string Scoping_DocumentName()
    {
      // The Tag is read on the editor's thread, at most once per round.
      if (mDocumentName.ShouldEvaluate(Accessor.Round))
      {
        SmartOfficeRunner.Run(GetType().Name + "|Scoping_DocumentName",
                              () =>
                              Accessor.Document.CrossThreadExecute(
                                  () =>
                                      {
                                        // The Tag may hold any object; its ToString() result
                                        // becomes the name.
                                        var tag = Accessor.Document.Tag;
                                        if (tag != null)
                                          {
                                            var tagName = tag.ToString();
                                            mDocumentName.SetValue(tagName, Accessor.Round);
                                          }
                                        else
                                          {
                                            // A missing Tag gives the fixed name "Unknown" rather
                                            // than null, so callers always get a string.
                                            mDocumentName.SetValue("Unknown", Accessor.Round);
                                          }
                                      }));
      }
      return mDocumentName.Value;
    }

    /// <summary>
    /// The editor has no mail recipient, so this is always empty.
    /// </summary>
    public string Scoping_MainEmailRecipientName()
    {
      return string.Empty;
    }

  #endregion
  }
}
