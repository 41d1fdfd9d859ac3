/*
 * Reads a one-shot startup configuration from a JSON file in the databases base directory and
 * deletes the file after a successful read, so the settings are applied only once. TryLoad returns
 * false without throwing when the file is missing, unreadable, empty or unparseable, and in those
 * cases the file stays in place.
 */
using System.Collections.Generic;
using System.Web.Script.Serialization;
using Syrira.Applications.ControlCenter2.Startup;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.CommonUtilities;

internal class ControlCenterInitLoader
{
    private const string ControlCenterInitConfigFileName = "Syrira.ControlCenterInit.json";

    private ControlCenterInitLoader()
    {
    }
    internal static volatile ControlCenterInitLoader Instance = new ControlCenterInitLoader();

    private string ControlCenterInitConfigFilePath()
    {
        return
            SyriraPathExtensions.Databases_BaseDirectory()
                                  .AppendPath(ControlCenterInitConfigFileName);
    }
    /// <summary>
    /// Read and parse errors are swallowed. A null deserialization result also ends in false,
    /// because reading SelectedCategories on null throws and the catch leaves config null.
    /// </summary>
    internal bool TryLoad(out ControlCenterInitConfig config)
    {
        config = null;
        var configFile = ControlCenterInitConfigFilePath();
        if (configFile.IsFileExists() == false)
            return false;
        string content = null;
        try
        {
            content = configFile.ReadAllText();
        }
        catch
        {
        }

        if (content.IsNullOrEmpty())
            return false;
        try
        {
            config = DeserializeJson<ControlCenterInitConfig>(content);

            // Callers can then iterate SelectedCategories without checking for null.
            if (config.SelectedCategories.IsNullOrEmpty())
                config.SelectedCategories = new List<string>();
        }
        catch
        {
        }
        if (config == null)
            return false;
        // The file is deleted only after a non-null config exists, so a failed parse leaves it for
        // a later attempt.
        DeleteConfig();
        return true;
    }
    private static T DeserializeJson<T>(string JsonContent)
    {
        return new JavaScriptSerializer().Deserialize<T>(JsonContent);
    }
    internal void DeleteConfig()
    {
        try
        { ControlCenterInitConfigFilePath().DeleteIfFileExists(); }
        catch { }
    }
}
