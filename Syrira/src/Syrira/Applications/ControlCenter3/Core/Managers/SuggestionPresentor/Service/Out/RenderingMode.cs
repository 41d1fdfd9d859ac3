namespace Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Out
{
    /// <summary>
    /// How the overlay draws a suggestion: inline after the caret, upward above it, or not at all.
    /// </summary>
    public enum RenderingMode
    {
        None,

        Inline,

        Upward
    }
}
