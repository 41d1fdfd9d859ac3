namespace Syrira.Data.ConfigurationDB
{
    #region

    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// The invites block: the sender's details, the invite code state and the invited e-mails with their status (JSON). Kept by the Central Service.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Syrira.Data.ConfigurationDB")]
    public class V2_Configuration_Invites
    {
        #region Public Properties

        [DataMember]
        public string UserFullName { get; set; }

        [DataMember]
        public string UserEmailAddress { get; set; }

        [DataMember]
        public string InviteMachineID { get; set; }

        [DataMember]
        public bool InviteCode_IsActivatedByTheUser { get; set; }

        [DataMember]
        public string InviteCode_ActivationSerial { get; set; }

        [DataMember]
        public string InviteEmailsList_DictionaryBetweenEmailsAndStatus_Json { get; set; }

        #endregion
    }
}
