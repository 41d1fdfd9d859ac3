namespace Syrira.Applications.ControlCenter3.Core.Managers.Tutorial
{
    /// <summary>
    /// The helper label a text motion shows while it waits for an accept key.
    /// </summary>
    public enum VisualCueType
    {
        PressTabToAccept_Predictions,

        PressTabToAccept_SpellingCorrections,

        PressTabToAccept_MultiWordPredictions
    }
}
