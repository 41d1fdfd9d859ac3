/*
 * Copies the prediction profile's new-category import settings (file types, subdirectories,
 * time-frame limit, day count, duplicate skipping) into an ImportConfiguration, which
 * CategoryCreationManager builds before each scan.
 */
#region Using Directives

using Syrira.Corpus.Common.UserCategories;
using Syrira.Data.ConfigurationDB;
using Syrira.Model.OnDemandLearning;

#endregion

internal static class ImportConfigurationExtensions
{ // ImportConfigurationExtensions
    /// <summary>
    /// Builds a new ImportConfiguration on each call; the file-type setting goes through
    /// SafeSelectedFileTypeList, not a direct copy, and the day count is cast to int.
    /// </summary>
    internal static ImportConfiguration ToImportConfiguration(this V2_Configuration_PredictionProfile config)
    { // ToImportConfiguration
        var result = new ImportConfiguration
            {
                EnabledExtensions = config.CreateNewCategory_FileTypesToImport_DictionaryBetweenStringAndBool.SafeSelectedFileTypeList(),
                IncludeSubDirectories = config.CreateNewCategory_IncludeSubDirectories,
                ShouldConsiderTimeFrame = config.CreateNewCategory_ShouldApplyTimeFrameLimitWhenImporting,
                TimeFrameInDaysAgo = (int) config.CreateNewCategory_ImportFileThatWereUsedXDaysAgo,
                SkipDuplicationOrOlderVersionsOfTheSameFile = config.CreateNewCategory_SkipDuplicationsOrOlderVersionsOfTheSameFile
            };
        return result;
    } // end ToImportConfiguration
} // end of ImportConfigurationExtensions
