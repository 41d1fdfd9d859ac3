namespace Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef
{
    #region

    using System;
    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// The part of the document that holds the caret, as the samplers report it to the Central Service.
    /// </summary>
    [DataContract(Name = "DocumentEditingPart", Namespace = "http://schemas.datacontract.org/2004/07/Syrira.Adapter.CentralWcfConnector")]
    public enum DocumentEditingPart
    {
        [EnumMember]
        Unknown = 0,

        [EnumMember]
        MainDocument = 1,

        [EnumMember]
        Comment = 2,

        [EnumMember]
        Header = 3,

        [EnumMember]
        Footer = 4,

        [EnumMember]
        NoteWindow = 5,

        [EnumMember]
        ObjectDialogView = 6,

        [EnumMember]
        Table = 7,

        [EnumMember]
        NonText = 8,

        [EnumMember]
        DisplayRow = 9,
    }

    /// <summary>
    /// The adapter (host application) a suggestion or a statistics entry belongs to. Values fit a byte:
    /// callers cast it to and from byte and int, and 0 stands for "no adapter".
    /// </summary>
    [DataContract(Name = "AdapterName", Namespace = "http://schemas.datacontract.org/2004/07/Syrira.Adapter.CentralWcfConnector")]
    public enum AdapterName
    {
        [EnumMember]
        ALI = 1,

        [EnumMember]
        KO_Hangul = 2,

        [EnumMember]
        DeepLink_Word = 3,

        [EnumMember]
        DeepLink_Outlook = 4,

        [EnumMember]
        DeepLink_Outlook365 = 5,
    }

    [DataContract(Name = "PredictionMode", Namespace = "http://schemas.datacontract.org/2004/07/Syrira.Adapter.CentralWcfConnector")]
    public enum PredictionMode
    {
        [EnumMember]
        Spelling = 0,

        [EnumMember]
        SpellingAndPrediction = 1,
    }

    /// <summary>
    /// A recently edited document (or e-mail group) collected by a sampler to train the model.
    /// </summary>
    [DataContract(Name = "RecentDocumentEntry", Namespace = "http://schemas.datacontract.org/2004/07/Syrira.Adapter.CentralWcfConnector")]
    public partial class RecentDocumentEntry
    {
        [DataMember]
        public string DocumentName { get; set; }

        [DataMember]
        public DateTime DocumentCreationTime { get; set; }

        [DataMember]
        public string DocumentContent { get; set; }
    }
}
