using System.Collections.Generic;

namespace Syrira.Model.OnDemandLearning
{
    /// <summary>
    /// What a scan of dropped files and folders has found so far: the distinct words and the files
    /// they came from.
    /// </summary>
    public class ImportState
    {
        public HashSet<string> UniqueWordsSet { get; set; } = new HashSet<string>();

        public List<string> UniqueExploredFiles { get; set; } = new List<string>();
    }
}
