namespace Syrira.Model.ExperienceModel.Generation3.Great_Versioned_Composition
{
    /// <summary>
    /// The envelope of one experience report as it is sent: the report's JSON, its content type and its
    /// sending state. Times are round-trip ("O") strings.
    /// </summary>
    public class Experience_MasterEntry
    {
        #region Public Properties

        public string LastUpdated { get; set; }

        public string EntryContentCreationTime { get; set; }

        public string EntryContentInJson { get; set; }

        public byte EntryContentType { get; set; }

        public string SentDatetime { get; set; }

        public bool SentSuccessfully { get; set; }

        public int SubmissionTryCount { get; set; }

        #endregion
    }
}
