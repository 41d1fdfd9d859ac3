namespace Syrira.Infra.CommonUtilities.Metadata
{
    /// <summary>
    /// What the Control Center collects about the user's first steps, sent as JSON with the experience reports.
    /// </summary>
    public class Json_ControlCenterCollectedData_V2
    {
        #region Public Properties

        public int CategoriesSelectedCount { get; set; }

        public bool ClickedOnPrivacyPolicy { get; set; }

        public bool Tutorial_CompletedAnywhereTutorial { get; set; }

        public int Tutorial_CompletionMode { get; set; }

        public int Tutorial_PredictiveTypingStagesCompleted { get; set; }

        #endregion
    }
}
