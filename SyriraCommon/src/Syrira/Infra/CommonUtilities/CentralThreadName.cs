namespace Syrira.Infra.CommonUtilities
{
    /// <summary>
    /// The background threads whose settings the central configuration holds.
    /// </summary>
    public enum CentralThreadName
    {
        ExpStoreDataDownloader
    }
}
