using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;

namespace Syrira.Adapter.Sampling.Interfaces
{
  /// <summary>
  /// Fetches recent documents, limited by count, by age in days and by a timeout.
  /// </summary>
  public interface ITextual_RecentDocumentsText_Sampler
  {
    RecentDocumentEntry[] Textual_RecentDocumentsText(int maxItems, int maxDaysAgo, double timeout);
  }
}
