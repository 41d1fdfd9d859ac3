namespace Syrira.Applications.TelneRen2.Controllers.Window
{
    /// <summary>
    /// Numbered from 1, so default(TelnerenTheme) is 0 and names no theme.
    /// </summary>
    public enum TelnerenTheme
    {
        Bright = 1,
        Dark = 2
    }
}
