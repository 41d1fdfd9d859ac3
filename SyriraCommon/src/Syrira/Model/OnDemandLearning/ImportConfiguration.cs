namespace Syrira.Model.OnDemandLearning
{
    #region

    using System.Collections.Generic;

    #endregion

    /// <summary>
    /// What a category import takes from the given files and folders.
    /// </summary>
    public class ImportConfiguration
    {
        #region Public Properties

        /// <summary>
        /// File extensions and whether files of each are imported.
        /// </summary>
        public Dictionary<string, bool> EnabledExtensions { get; set; }

        public bool IncludeSubDirectories { get; set; }

        /// <summary>
        /// When set, only files used within the last <see cref="TimeFrameInDaysAgo"/> days are imported.
        /// </summary>
        public bool ShouldConsiderTimeFrame { get; set; }

        public int TimeFrameInDaysAgo { get; set; }

        public bool SkipDuplicationOrOlderVersionsOfTheSameFile { get; set; }

        #endregion
    }
}
