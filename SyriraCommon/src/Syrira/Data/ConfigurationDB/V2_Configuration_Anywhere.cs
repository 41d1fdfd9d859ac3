namespace Syrira.Data.ConfigurationDB
{
    #region

    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// The "Anywhere" configuration block. Kept by the Central Service; the callers read none of its fields.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Syrira.Data.ConfigurationDB")]
    public class V2_Configuration_Anywhere
    {
    }
}
