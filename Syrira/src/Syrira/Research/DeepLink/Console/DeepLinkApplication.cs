namespace Syrira.Research.DeepLink.Console
{
    /// <summary>
    /// The applications whose recent documents can be learnt from.
    /// </summary>
    public enum DeepLinkApplication
    {
        Word = 0,

        Excel = 1,

        Outlook = 2,

        Outlook365 = 3,
    }
}
