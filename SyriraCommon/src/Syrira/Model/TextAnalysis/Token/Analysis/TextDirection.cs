namespace Syrira.Model.TextAnalysis.Token.Analysis
{
    /// <summary>
    /// Writing direction of a text. Unknown: not given by the adapter; Null: the text has no directed letter.
    /// </summary>
    public enum TextDirection
    {
        Unknown = 0,

        Null = 1,

        LTR = 2,

        RTL = 3,
    }
}
