namespace Syrira.Model.TextAnalysis.Document.Analysis
{
    #region

    using System;
    using System.Collections.Generic;

    #endregion

    public static class DocumentDiffer
    {
        #region Public Methods and Operators

        /// <summary>
        /// True when the document is at least <paramref name="similarityThresholdInPercent"/> percent similar to
        /// one of the previous documents, comparing their word-count vectors (cosine similarity, case ignored).
        /// </summary>
        public static bool DocumentHavingHighEnoughSimilarity(string document, List<string> previousDocuments, double similarityThresholdInPercent)
        {
            if (previousDocuments == null || previousDocuments.Count == 0)
            {
                return false;
            }

            var vector = ToWordVector(document);
            foreach (var previous in previousDocuments)
            {
                if (Similarity(vector, ToWordVector(previous)) * 100.0 >= similarityThresholdInPercent)
                {
                    return true;
                }
            }

            return false;
        }

        #endregion

        #region Methods

        private static Dictionary<string, int> ToWordVector(string text)
        {
            var vector = new Dictionary<string, int>(StringComparer.OrdinalIgnoreCase);
            if (string.IsNullOrEmpty(text))
            {
                return vector;
            }

            int start = -1;
            for (int i = 0; i <= text.Length; i++)
            {
                bool inWord = i < text.Length && char.IsLetterOrDigit(text[i]);
                if (inWord && start < 0)
                {
                    start = i;
                }
                else if (!inWord && start >= 0)
                {
                    var word = text.Substring(start, i - start);
                    int count;
                    vector.TryGetValue(word, out count);
                    vector[word] = count + 1;
                    start = -1;
                }
            }

            return vector;
        }

        private static double Similarity(Dictionary<string, int> a, Dictionary<string, int> b)
        {
            if (a.Count == 0 || b.Count == 0)
            {
                return a.Count == b.Count ? 1.0 : 0.0;
            }

            double dot = 0, normA = 0, normB = 0;
            foreach (var e in a)
            {
                normA += (double)e.Value * e.Value;
                int other;
                if (b.TryGetValue(e.Key, out other))
                {
                    dot += (double)e.Value * other;
                }
            }

            foreach (var e in b)
            {
                normB += (double)e.Value * e.Value;
            }

            return dot / (Math.Sqrt(normA) * Math.Sqrt(normB));
        }

        #endregion
    }
}
