namespace Syrira.Data.ConfigurationDB
{
    #region

    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// The user-interface configuration block. Kept by the Central Service.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Syrira.Data.ConfigurationDB")]
    public class V2_Configuration_Interface
    {
        #region Public Properties

        [DataMember]
        public bool IsSoundAssistanceEnabled { get; set; }

        [DataMember]
        public bool AcceptPredictions_UsingEnterKey { get; set; }

        #endregion
    }
}
