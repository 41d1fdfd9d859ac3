// Stand-in for the Syrira Central Service's language detection (Services_DetectDominatingLanguage): a small
// detector by script and by the most frequent short words of a few languages.
namespace Syrira.Stubs.Servers.CentralService
{
    #region

    using System;
    using System.Collections.Generic;
    using System.Linq;

    #endregion

    internal static class LanguageDetector
    {
        #region Static Fields

        private static readonly Dictionary<string, HashSet<string>> CommonWords = new Dictionary<string, HashSet<string>>
            {
                { "eng", Words("the and of to is in that it for you with was are this have not be on") },
                { "fra", Words("le la les et des est un une que pas pour dans du qui sur avec ce il") },
                { "deu", Words("der die das und ist nicht ein eine zu den mit von sich auf dem ich es") },
                { "spa", Words("el la los las y es en que por para con una un del se no lo como") },
                { "ita", Words("il lo la gli le e di che non per una un del della con sono questo") },
                { "nld", Words("de het een en van is niet dat op te zijn met voor ik je") },
                { "por", Words("o a os as e de que em um uma para com do da nao por se") },
            };

        #endregion

        #region Public Methods and Operators

        /// <summary>
        /// The ISO 639-2 code of the language that most of the texts' letters or words belong to; null when
        /// none is recognised.
        /// </summary>
        public static string DetectDominatingLanguage(string[] texts)
        {
            var score = new Dictionary<string, int>();
            foreach (var text in texts ?? new string[0])
            {
                if (string.IsNullOrEmpty(text))
                {
                    continue;
                }

                foreach (var c in text)
                {
                    var script = ScriptLanguage(c);
                    if (script != null)
                    {
                        Add(score, script);
                    }
                }

                var words = text.ToLowerInvariant().Split(new[] { ' ', '\t', '\r', '\n', '.', ',', ';', ':', '!', '?', '"', '(', ')' }, StringSplitOptions.RemoveEmptyEntries);
                foreach (var word in words)
                {
                    foreach (var language in CommonWords.Where(l => l.Value.Contains(word)))
                    {
                        Add(score, language.Key);
                    }
                }
            }

            return score.Count == 0 ? null : score.OrderByDescending(s => s.Value).First().Key;
        }

        #endregion

        #region Methods

        private static void Add(Dictionary<string, int> score, string language)
        {
            int value;
            score.TryGetValue(language, out value);
            score[language] = value + 1;
        }

        private static string ScriptLanguage(char c)
        {
            if (c >= '\u0590' && c <= '\u05FF')
            {
                return "heb";
            }

            if (c >= '\u0600' && c <= '\u06FF')
            {
                return "ara";
            }

            if (c >= '\u0400' && c <= '\u04FF')
            {
                return "rus";
            }

            if (c >= '\u0370' && c <= '\u03FF')
            {
                return "ell";
            }

            return null;
        }

        private static HashSet<string> Words(string words)
        {
            return new HashSet<string>(words.Split(' '));
        }

        #endregion
    }
}
