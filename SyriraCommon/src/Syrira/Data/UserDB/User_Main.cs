namespace Syrira.Data.UserDB
{
    #region

    using System;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// The main user entry. An empty UserGuid means no user was created yet.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Syrira.Data.UserDB")]
    public class User_Main
    {
        #region Public Properties

        [DataMember]
        public Guid UserGuid { get; set; }

        #endregion
    }
}
