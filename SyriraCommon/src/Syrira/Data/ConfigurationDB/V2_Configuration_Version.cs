namespace Syrira.Data.ConfigurationDB
{
    #region

    using System;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// The version block: installed version and build, the last update check and its data. Kept by the Central Service.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Syrira.Data.ConfigurationDB")]
    public class V2_Configuration_Version
    {
        #region Public Properties

        [DataMember]
        public double Syrira_VersionNumber { get; set; }

        [DataMember]
        public double Syrira_BuildNumber { get; set; }

        [DataMember]
        public string Updates_LastUpdateDataAsJson { get; set; }

        [DataMember]
        public DateTime Updates_LastTimeChecked { get; set; }

        [DataMember]
        public int Updates_IntervalBetweenChecks_InHours { get; set; }

        [DataMember]
        public bool ChromeExtension_ShouldPromptForRefresh { get; set; }

        #endregion
    }
}
