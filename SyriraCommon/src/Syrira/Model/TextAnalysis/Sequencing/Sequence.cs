namespace Syrira.Model.TextAnalysis.Sequencing
{
    #region

    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// A corpus word sequence (n-gram) with its frequency.
    /// </summary>
    public class Sequence
    {
        #region Public Properties

        public List<string> Words { get; set; }

        public uint Frequency { get; set; }

        #endregion

        #region Public Methods and Operators

        public static Sequence CreateCorpusEntry(string[] words, uint frequency)
        {
            return new Sequence { Words = words == null ? new List<string>() : new List<string>(words), Frequency = frequency };
        }

        public override string ToString()
        {
            return string.Join(" ", Words);
        }

        #endregion
    }
}
