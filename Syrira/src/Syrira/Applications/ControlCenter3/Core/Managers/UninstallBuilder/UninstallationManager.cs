/*
 * Produces an encrypted uninstallation report file from a base record fetched over WCF, enriched
 * with local machine, usage and licensing details. Initialize must run first: it removes any
 * earlier report and subscribes to the file-system signal that requests a report. When that signal
 * fires, the handler deletes the signal and calls WriteUninstallationLog. That method fetches the
 * base JSON, deserializes it, fills in local fields, re-serializes it, encrypts it with the
 * machine ID and writes it to the uninstall file path.
 */
using System.Collections.Generic;
using System.Linq;
using System.Web.Script.Serialization; 
using System.Windows.Forms;

using Syrira.Applications.ControlCenter3.Core.Managers.DeepLink;
using Syrira.Applications.ControlCenter3.Core.Managers.FileSystem;
using Syrira.Applications.ControlCenter3.Core.Managers.Licensing.Query;
using Syrira.Applications.ControlCenter3.Core.Managers.SuggestionPresentor.Service.Evaluators.List.NativeApi;
using Syrira.Applications.ControlCenter3.Core.Utilities;
using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Data.ConfigurationDB.CustomMade;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;
using Syrira.Infra.CommonUtilities.Metadata;
using Syrira.Model.ExperienceDataTypes.Generation3.Experience;
using Syrira.Model.ExperienceDataTypes.Generation3.User;

namespace Syrira.Applications.ControlCenter3.Core.Managers.UninstallBuilder
{
  public class UninstallationManager
  {
    #region Singleton 

    /// <summary>
    /// Created eagerly when the class loads; the private constructor leaves this field as the only
    /// way to get an instance.
    /// </summary>
    public static volatile UninstallationManager Instance = new UninstallationManager();

    #endregion

    /// <summary>
    /// Used as an upper clamp, so 12000 remaining days are stored as 9999. Math.Min passes smaller
    /// and negative values through unchanged.
    /// </summary>
    private const int MaxIntOfFourDigits = 9999;                      //Model accepts up to 4-digits for this 

    private static string FlagFileName_IsChromeExtensionInstalled = "H4DA351A0";

    private UninstallationManager() {}    

    #region Public 

    public void Initialize()
    {
      // Clears any report left from an earlier run before listening for new requests.
      ControlCenterFileSystemManager.Instance.UninstallFilePath().DeleteIfFileExists();
      SignalsFileSystemWatcher.Instance.RequestedUninstallationLogData += OnRequestedUninstallationLogData;
    }

    /// <summary>
    /// Synchronous call. 
    /// </summary>
    internal void WriteUninstallationLog()
    {
      // Issued before the base record is fetched, so the record is built after the statistics
      // update request.
      AdapterPeripheralsWcfClient.Instance.Services_RequestOnDemandStatisticsUpdate();

      string uninstallationString = AdapterPeripheralsWcfClient.Instance.Services_CreateUninstallBaseAsJson();

      // A null or empty base record ends the call without writing anything. Because Initialize
      // deleted the old file, no report file exists in that case.
      if (uninstallationString.IsNullOrEmpty())
        return;
      
      Experience_G4_Uninstallation uninstallationAsExperience = uninstallationString.JsonDeserialize<Experience_G4_Uninstallation>();
      G4_Uninstallation uninstallation = uninstallationAsExperience.Uninstallation;

      // Fills in the nested record in place. The serialization on the next line happens
      // afterwards, so the added fields are included.
      AppendJavascriptEntriesDictionaryContent(uninstallation);

      string json = uninstallationAsExperience.JsonSerialize();

      string machineID = MachineIDGenerator.Instance.EvaluateMachineID();

      string fileEntirePath = ControlCenterFileSystemManager.Instance.UninstallFilePath();

      // The machine ID is passed as the encryption argument, so the same ID is needed to read the
      // file back.
      json.Encrypt(machineID).WriteAllText(fileEntirePath);
    }

    private void AppendJavascriptEntriesDictionaryContent(G4_Uninstallation uninstallation)
    {
      uninstallation.Apps_OfficeVersion = G3_OfficeMetadataUtility.OfficeVersionInYearFormat();
      
      uninstallation.Usage_PerApplicationDeepLinkEntries_DictionaryBetweenStringAndInt_Json = DeepLinkManager.Instance.GetStoredDocumentCounts().JsonSerialize();

      uninstallation.Usage_PerApplicationDeepLinkPerformanceInSeconds_DictionaryBetweenStringAndInt_Json = DeepLinkManager.Instance.GetStoredTimesLeft().JsonSerialize();

      uninstallation.Usage_IsChromeExtensionInstalled = FlagsMarker.IsMarked(FlagFileName_IsChromeExtensionInstalled);

      // The wrapped call is guarded, and a null result is stored as an empty string. The same
      // pattern repeats for the fields that follow.
      uninstallation.Usage_InputWindowsLanguagesInstalled = SafeCodeRunner.Run<string>(GetWindowsInputLanguagesInstalled_Json).EmptyStringInCaseOfNull();

      uninstallation.Apps_WindowsBuildNumber = SafeCodeRunner.Run(() => System.Environment.OSVersion.Version.ToString()).EmptyStringInCaseOfNull();

      uninstallation.Apps_OfficeProductNumber = G3_OfficeMetadataUtility.OfficeProductNumber().EmptyStringInCaseOfNull();
      
      uninstallation.Apps_DefaultBrowser = SyriraMetadataFinder.Instance.Apps_DefaultBrowser().EmptyStringInCaseOfNull();

      uninstallation.Hardware_PerMonitorDpiScaling = Native_DpiFontScalingFactor_Calculator.Instance.GetCommaDelimitedPerMonitorDpiScaling().EmptyStringInCaseOfNull();

      // The days value is clamped by MaxIntOfFourDigits.
      uninstallation.License_DaysLeftForLicenseExpiration = System.Math.Min(MaxIntOfFourDigits, SyriraLicensingManager.Instance.DaysRemaining());
    }

    #endregion

    #region Non-Public

    private HashSet<string> GetWindowsInputLanguagesInstalled()
    {
      return SafeCodeRunner.Run<HashSet<string>>(GetInputLanguages_Internal);
    }

    private string GetWindowsInputLanguagesInstalled_Json()
    {
      // The set is turned into a list before JSON serialization.
      return GetWindowsInputLanguagesInstalled().SafeToList().JsonSerialize();
    }

    private HashSet<string> GetInputLanguages_Internal()
    {
      HashSet<string> inputLanguages = new HashSet<string>();

      // The HashSet collapses duplicates, so two keyboard layouts of one language give a single
      // three-letter entry.
      foreach (InputLanguage languageAsObject in InputLanguage.InstalledInputLanguages)
      {
        string language = languageAsObject.Culture.ThreeLetterISOLanguageName;
        inputLanguages.Add(language);
      }

      string displayLanguageBased3Iso = SyriraMetadataFinder.Instance.Apps_WindowsDisplayLanguage3Iso();                    //If in settings the user selected a display language -> it is included as well (it can be different from the defaults above)
      // The display language is added only when it has content, and a language already in the set
      // is not repeated.
      if (displayLanguageBased3Iso.WithStringContent()) inputLanguages.Add(displayLanguageBased3Iso);
  
      return inputLanguages;
    }

    private void OnRequestedUninstallationLogData()
    {
      // The request signal is cleared first, before the synchronous write runs.
      CrossAppSignallingServices.Instance.DeleteSignal(CrossAppSignallingServices.Signal_RequestUninstallationLogData);
      WriteUninstallationLog();
    }

    #endregion 
  }
}
