namespace Syrira.Model.TextAnalysis.Token.Analysis
{
    #region

    using System;
    using System.Text;

    #endregion

    /// <summary>
    /// Character and token rules shared by the adapters, the presenter and the corpus.
    /// </summary>
    public static class TokenAnalyzer
    {
        #region Constants

        /// <summary>
        /// Delimiters that are written right after a word: a space typed before one of them is removed.
        /// </summary>
        private const string AutoSpaceDeletionDelimiters = ".,;:!?)]}%";

        /// <summary>
        /// Delimiters after which nothing is pending on the line, so a suggestion may be drawn inline.
        /// </summary>
        private const string StrongDelimiters = ".,;:!?)]}\"'\u201D\u2019";

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// Turns the text that Office hands out into plain text: typographic quotes and dashes, non-breaking
        /// spaces, and Office's paragraph, line-break and cell marks.
        /// </summary>
        public static string NormalizeOfficeText(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return text;
            }

            var sb = new StringBuilder(text.Length);
            foreach (var c in text)
            {
                switch (c)
                {
                    case '\u2018':
                    case '\u2019':
                    case '\u201B':
                        sb.Append('\'');
                        break;
                    case '\u201C':
                    case '\u201D':
                    case '\u201F':
                        sb.Append('"');
                        break;
                    case '\u2013':
                    case '\u2014':
                        sb.Append('-');
                        break;
                    case '\u00A0':
                    case '\u2002':
                    case '\u2003':
                    case '\u2009':
                        sb.Append(' ');
                        break;
                    case '\r':
                    case '\v':
                    case '\u2029':
                    case '\u2028':
                        sb.Append('\n');
                        break;
                    case '\a':
                        break;
                    default:
                        sb.Append(c);
                        break;
                }
            }

            return sb.ToString();
        }

        public static bool IsAutoSpaceDeletionFollowingDelimiter(char c)
        {
            return AutoSpaceDeletionDelimiters.IndexOf(c) >= 0;
        }

        public static bool IsSpaceBetweenWords(char c)
        {
            return c == ' ' || c == '\u00A0' || c == '\t';
        }

        /// <summary>
        /// The token without the punctuation, quotes and spaces around it.
        /// </summary>
        public static string KernelizeToken(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                return token;
            }

            int start = 0;
            int end = token.Length - 1;
            while (start <= end && !char.IsLetterOrDigit(token[start]))
            {
                start++;
            }

            while (end >= start && !char.IsLetterOrDigit(token[end]))
            {
                end--;
            }

            return token.Substring(start, end - start + 1);
        }

        /// <summary>
        /// The token without the punctuation, quotes and spaces before its first letter or digit; its end is
        /// kept as typed.
        /// </summary>
        public static string KernelizeTheBeginningOfToken(string token)
        {
            if (string.IsNullOrEmpty(token))
            {
                return token;
            }

            int start = 0;
            while (start < token.Length && !char.IsLetterOrDigit(token[start]))
            {
                start++;
            }

            return token.Substring(start);
        }

        /// <summary>
        /// The text of the line that holds the caret, from the line start up to the caret.
        /// </summary>
        public static string TakeLastLine(string text, int caretPosition)
        {
            if (string.IsNullOrEmpty(text))
            {
                return string.Empty;
            }

            int caret = Math.Max(0, Math.Min(caretPosition, text.Length));
            int lineStart = caret == 0 ? -1 : text.LastIndexOfAny(new[] { '\n', '\r', '\v' }, caret - 1);
            return text.Substring(lineStart + 1, caret - lineStart - 1);
        }

        /// <summary>
        /// True when nothing but spaces and strong delimiters stands between the caret and the end of its line.
        /// </summary>
        public static bool HaveOnlyStrongDelimitersFromCaretUntilNewLine(string text, int caretPosition)
        {
            if (string.IsNullOrEmpty(text))
            {
                return true;
            }

            for (int i = Math.Max(0, caretPosition); i < text.Length; i++)
            {
                char c = text[i];
                if (c == '\n' || c == '\r' || c == '\v')
                {
                    break;
                }

                if (!IsSpaceBetweenWords(c) && StrongDelimiters.IndexOf(c) < 0)
                {
                    return false;
                }
            }

            return true;
        }

        /// <summary>
        /// The direction of the first strongly directed letter of the text; <see cref="TextDirection.Null"/>
        /// when it has none.
        /// </summary>
        public static TextDirection FindTextDirection(this string text)
        {
            if (string.IsNullOrEmpty(text))
            {
                return TextDirection.Null;
            }

            foreach (var c in text)
            {
                if (IsRightToLeftLetter(c))
                {
                    return TextDirection.RTL;
                }

                if (char.IsLetter(c))
                {
                    return TextDirection.LTR;
                }
            }

            return TextDirection.Null;
        }

        #endregion

        #region Methods

        private static bool IsRightToLeftLetter(char c)
        {
            // Hebrew, Arabic, Syriac, Thaana, NKo, Samaritan, Mandaic and their presentation forms.
            return (c >= '\u0590' && c <= '\u08FF') || (c >= '\uFB1D' && c <= '\uFDFF') || (c >= '\uFE70' && c <= '\uFEFF');
        }

        #endregion
    }
}
