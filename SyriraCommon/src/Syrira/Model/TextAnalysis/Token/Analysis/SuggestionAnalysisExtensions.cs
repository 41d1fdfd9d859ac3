namespace Syrira.Model.TextAnalysis.Token.Analysis
{
    public enum SuggestionType
    {
        Punctuation,

        Token,
    }

    public static class SuggestionAnalysisExtensions
    {
        #region Public Methods and Operators

        /// <summary>
        /// Token when the text holds a letter or digit; otherwise (punctuation and spaces only) Punctuation.
        /// </summary>
        public static SuggestionType DetectSuggestionType(string text)
        {
            if (text != null)
            {
                foreach (var c in text)
                {
                    if (char.IsLetterOrDigit(c))
                    {
                        return SuggestionType.Token;
                    }
                }
            }

            return SuggestionType.Punctuation;
        }

        #endregion
    }
}
