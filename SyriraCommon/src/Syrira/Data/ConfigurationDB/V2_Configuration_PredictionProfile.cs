namespace Syrira.Data.ConfigurationDB
{
    #region

    using System.Runtime.Serialization;

    #endregion

    /// <summary>
    /// The prediction profile block: selected categories (JSON lists of strings) and the category-import settings. Kept by the Central Service.
    /// </summary>
    [DataContract(Namespace = "http://schemas.datacontract.org/2004/07/Syrira.Data.ConfigurationDB")]
    public class V2_Configuration_PredictionProfile
    {
        #region Public Properties

        [DataMember]
        public string BuiltInCategories_SelectedCategories_ListOfStrings { get; set; }

        [DataMember]
        public string CustomCategories_Personal_SelectedCategoriesFilenames_ListOfStrings { get; set; }

        [DataMember]
        public string CreateNewCategory_FileTypesToImport_DictionaryBetweenStringAndBool { get; set; }

        [DataMember]
        public bool CreateNewCategory_IncludeSubDirectories { get; set; }

        [DataMember]
        public bool CreateNewCategory_ShouldApplyTimeFrameLimitWhenImporting { get; set; }

        [DataMember]
        public int CreateNewCategory_ImportFileThatWereUsedXDaysAgo { get; set; }

        [DataMember]
        public bool CreateNewCategory_SkipDuplicationsOrOlderVersionsOfTheSameFile { get; set; }

        #endregion
    }
}
