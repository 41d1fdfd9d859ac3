partial class ChromeExtensionMissingScheduler
{
    /// <summary>
    /// Set once the notice was raised in this session, so it is not raised again.
    /// </summary>
    private bool HasAlreadyBeenChecked { get; set; }
}
