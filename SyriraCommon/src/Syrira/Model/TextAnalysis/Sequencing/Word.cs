namespace Syrira.Model.TextAnalysis.Sequencing
{
    /// <summary>
    /// A corpus word with its frequency.
    /// </summary>
    public class Word
    {
        #region Public Properties

        public string WordString { get; set; }

        public uint Frequency { get; set; }

        #endregion

        #region Public Methods and Operators

        public static Word CreateCorpusEntry(string word, uint frequency)
        {
            return new Word { WordString = word, Frequency = frequency };
        }

        public override string ToString()
        {
            return WordString;
        }

        #endregion
    }
}
