namespace Syrira.Model.ExperienceModel.LAM.Manager
{
    public static class LMS_Globals
    {
        /// <summary>
        /// The update data of the latest version (SyriraApplicationVersionEntry as JSON), the Professional edition's
        /// file of the update host that VersionDetailsDownloaderManager reads.
        /// </summary>
        public const string SYRIRA_LAST_UPDATE_SERVICE_URL = "https://updates.example/assets/static/varBin/updates_professional.0.json";
    }
}
