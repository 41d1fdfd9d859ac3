/*
 * Drives a two-step creation of a user category: Async_StartScanning scans files and folders with
 * the profile's import settings and keeps the resulting ImportState, then
 * Async_ImportAsNewCategory imports that kept state as a named category and records the result
 * file in the prediction profile. The state lives in mImportState on the singleton Instance, so
 * the import uses whatever the last scan left, which is null after a failed or empty scan. Both
 * steps run asynchronously in ImportContentMainService, and every caller callback is dispatched
 * through the window's CrossThreadExecute.
 */
#region Using Directives

using System;
using System.Collections.Generic;
using System.Windows;
using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Applications.ControlCenter3.Core.Managers.Configuration;
using Syrira.Corpus.Common.UserCategories;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using Syrira.Model.OnDemandLearning;

#endregion

namespace Syrira.Applications.ControlCenter3.Core.Managers.CreateCategory
{
    public class CategoryCreationManager
    {
        // ctor
        private CategoryCreationManager()
        { // void
        } // end of ctor

        /// <summary>
        /// Set to null when a scan starts or ends null or empty, and set to the state only after a
        /// scan with words and files.
        /// </summary>
        private ImportState mImportState;

        // public methods
        public void Async_StartScanning(Window w, List<string> filesOrFolderItemsToProcess, Action<ImportState> progressHandler, Action nullResultHandler, Action emptyResultHandler, Action succesfulHandler)
        { // void
            // Cleared first so GetImportState returns null while a scan runs, never a previous
            // scan's state.
            mImportState = null;
            var importConfiguration = ConfigManager.Instance.PredictionProfile.ToImportConfiguration();
            var mainService = ImportContentMainService.Instance;
            mainService.AsyncScanItems(filesOrFolderItemsToProcess, importConfiguration,
                (delegate (List<string> list)
                    {
                        // Language detection is delegated to the WCF client; the service supplies
                        // the list and gets the client's answer back.
                        return AdapterPeripheralsWcfClient.Instance.Services_DetectDominatingLanguage(list.ToArray());
                    }),
                (delegate(ImportState importState)
                    { // Progress Handler
                        // Progress arrives off the window's thread, so each update is forwarded
                        // through the window before progressHandler runs.
                        w.CrossThreadExecute(delegate
                            {
                                progressHandler(importState);
                            });
                    }), (delegate(ImportState importState)
                        { // Result Handler
                            if (importState == null)
                            {
                                mImportState = null;
                                w.CrossThreadExecute(nullResultHandler);
                                return;
                            }
                            // A scan with no unique words or no explored files counts as empty:
                            // the state is dropped and emptyResultHandler runs instead.
                            if (importState.UniqueWordsSet.IsNullOrEmpty() || importState.UniqueExploredFiles.IsNullOrEmpty())
                            {
                                mImportState = null;
                                w.CrossThreadExecute(emptyResultHandler);
                                return;
                            }
                            // Stored before succesfulHandler is dispatched, so that handler can
                            // already read it through GetImportState.
                            mImportState = importState;
                            w.CrossThreadExecute(succesfulHandler);
                        }));
        } // void
        public void Async_ImportAsNewCategory(Window w, string categoryName, CustomCategoryType type, Action<double> progressHandler, Action emptyCategoryHandler, Action succesfulHandler)
        { // void
            var mainService = ImportContentMainService.Instance;
            mainService.AsyncImportAsCategory(mImportState, ConfigManager.Instance.User.UserGuid, categoryName, type, 
                (delegate(List<string> list)
                { // Language Detector for TermExtraction
                    return AdapterPeripheralsWcfClient.Instance.Services_DetectDominatingLanguage(list.ToArray());
                }),
                (delegate(int percents, int total)
                { // Progress Handler
                    w.CrossThreadExecute(delegate
                        {
                            // The caller receives percents.Percent(total) as a double, not the two
                            // raw counts.
                            progressHandler(percents.Percent(total));
                        }); // void
                }),
                (delegate(string resultingFilePath)
                { // Result Handler
                    // A null or empty path means no category file was produced; the profile is
                    // left unchanged.
                    if (resultingFilePath.IsNullOrEmpty())
                    {
                        w.CrossThreadExecute(() => emptyCategoryHandler());
                        return;
                    }
                    // -------------------------
                    ApplySelfToPredictionProfileAsUsed(resultingFilePath.GetOnlyFilenameWithExtension());
                    // -------------------------
                    w.CrossThreadExecute(succesfulHandler);
                })); // void
        } // void

        /// <summary>
        /// Adds the new category's file name to the profile's selected personal categories and
        /// saves the profile; it runs before succesfulHandler is dispatched.
        /// </summary>
        private void ApplySelfToPredictionProfileAsUsed(string resultingFile)
        { // void
            var prediction = ConfigManager.Instance.PredictionProfile;
            var oldListing = prediction.CustomCategories_Personal_SelectedCategoriesFilenames_ListOfStrings.SafeSelectedCategoryList();
            if (oldListing.IsNullOrEmpty())
            {
                oldListing = new List<string>();
            } // end of if
            // A name already listed is not added again, so importing to the same file keeps one
            // entry.
            if (! oldListing.Contains(resultingFile))
            {
                oldListing.Add(resultingFile);
            } // end of if
            // The list is stored back as JSON text in the profile field it was read from.
            prediction.CustomCategories_Personal_SelectedCategoriesFilenames_ListOfStrings = oldListing.JsonSerialize();
            ConfigManager.Instance.UpdatePredictionProfile(prediction, false);
        } // void

        /// <summary>
        /// Returns the last successful scan's state, or null while a scan runs or after a null or
        /// empty result.
        /// </summary>
        public ImportState GetImportState()
        { // method
            return mImportState;
        } // end of method

        // our singleton
        public static volatile CategoryCreationManager Instance = new CategoryCreationManager();

    } // end of CategoryCreationManager
} // end of namespace
