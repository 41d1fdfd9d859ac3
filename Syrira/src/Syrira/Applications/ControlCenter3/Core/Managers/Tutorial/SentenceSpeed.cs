namespace Syrira.Applications.ControlCenter3.Core.Managers.Tutorial
{
    /// <summary>
    /// Typing pace of a sentence, in characters per second.
    /// </summary>
    public enum SentenceSpeed
    {
        Slow = 10,

        Normal = 15,

        Fast = 20
    }
}
