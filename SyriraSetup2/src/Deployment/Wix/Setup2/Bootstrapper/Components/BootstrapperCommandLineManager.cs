/*
 * Reads the setup's command-line options into typed properties and, after a successful install or
 * upgrade, hands them on. ReadCommandLineArgs takes the arguments from the engine application held
 * by BootstrapperAdapterV2.Instance and logs them. SafeExtractCommandLineItems parses them into a
 * dictionary keyed by BootstrapperCmdArgument, which is then mapped onto the properties. Parsing
 * only happens when the edition supports automated installation; otherwise the properties keep
 * their defaults. Exceptions are swallowed, so a failure part way leaves only the properties set
 * up to that point.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

using Syrira.Deployment.Wix.Setup2.FileMessaging;
using Syrira.Infra.CommonUtilities;
using Syrira.Infra.PortableLibrary.CoreExtensions;
using JsonIndependentExtensions = Syrira.Infra.CommonExtensions.JsonIndependentExtensions;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;
using Microsoft.Win32;

namespace Syrira.Deployment.Wix.Setup2.Bootstrapper.Components
{
    public class BootstrapperCommandLineManager
    {
        #region Properties

        public string NetworkPath { get; set; }

        public bool IsInSilentMode { get; set; }

        public bool IsManagerAccount { get; set; }

        public bool ActivateSoundAssistance { get; set; }

        public string LicenseKey { get; set; }

        public bool AcceptPredictionsWithEnter { get; set; }

        public bool AcceptPredictionsWithRightArrow { get; set; }
        #endregion

        #region CTOR

        public static BootstrapperCommandLineManager Create()
        {
            return new BootstrapperCommandLineManager();
        }

        #endregion
         

        /// <summary>
        /// Needs BootstrapperAdapterV2.Instance.App to be set, which ConnectBootstrapper does
        /// before calling this.
        /// </summary>
        public void ReadCommandLineArgs()
        {
            try
            {
                BootstrapperApplication app = BootstrapperAdapterV2.Instance.App;

                "DETECTING CMD ARGUMENTS".WixLogInfo();
                "LAUNCH ACTION = {0}".SafeFormat(app.Command.Action).WixLogInfo();

                var arguments = app.Command.GetCommandLineArgs();

                if (arguments.SafeAny())
                {
                    "COMMAND LINE ARGUMENTS:".WixLogInfo();

                    foreach (var argument in arguments)
                        argument.WixLogInfo();

                    // Null when the edition does not support automated installation.
                    var args = arguments.SafeExtractCommandLineItems();

                    if (args.SafeAny())
                    {
                        NetworkPath = args.SafeGetValue(BootstrapperCmdArgument.NetworkPath);
                        // Boolean options come back as false when they are missing or empty, so an
                        // absent option never switches a feature on.
                        IsInSilentMode = args.SafeGetBooleanValue(BootstrapperCmdArgument.IsInSilentMode);
                        LicenseKey = args.SafeGetValue(BootstrapperCmdArgument.LicenseKey);
                        ActivateSoundAssistance = args.SafeGetBooleanValue(BootstrapperCmdArgument.ActivateSoundAssistance);
                        IsManagerAccount = args.SafeGetBooleanValue(BootstrapperCmdArgument.IsManagerAccount);
                        AcceptPredictionsWithEnter = args.SafeGetBooleanValue(BootstrapperCmdArgument.EnterKey);
                        AcceptPredictionsWithRightArrow = args.SafeGetBooleanValue(BootstrapperCmdArgument.RightArrowKey);
                        

                        LogArguments();
                    }
                }

                // Runs whether or not any arguments were given.
                UpdateInstallLogger();
            }
            catch
            {
            }
        }

        /// <summary>
        /// Runs once an install or upgrade has succeeded. The options are handed on where the
        /// Control Center and the uninstaller read them: the others as ControlCenterInitConfig's
        /// fields in the init file its post-installation applies on its next start, the network path
        /// in HKLM\SOFTWARE\Syrira\SyriraSepPath. Installing is the only agreement this setup asks
        /// for, so the file carries the privacy agreement without which it is ignored. Any exception
        /// is swallowed.
        /// </summary>
        public void HandOnCommandLineArgs()
        {
            try
            {
                // The init file is written only when at least one of these three flags is set;
                // otherwise no file is written.
                if (ActivateSoundAssistance || AcceptPredictionsWithEnter || IsManagerAccount)
                    File.WriteAllText(SyriraPathExtensions.Databases_BaseDirectory().AppendPath("Syrira.ControlCenterInit.json"),
                                      JsonIndependentExtensions.NET_JsonSerialize(new { AgreeToPrivacyPolicy = true, ActivateSoundAssistance, AcceptPredictionsUsingEnterKey = AcceptPredictionsWithEnter, IsManagerAccount }));

                // The registry value is written only when a network path was given.
                if (NetworkPath.WithStringContent())
                    using (var key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\Syrira"))
                        key.SetValue("SyriraSepPath", NetworkPath);
            }
            catch
            {
            }
        }

        private void LogArguments()
        {
            if (NetworkPath.WithStringContent())
                "CommandLineManager: CollaborationNetworkPath = [{0}]".SafeFormat(NetworkPath).WixLogInfo();
            else
                "CommandLineManager: CollaborationNetworkPath IS EMPTY".WixLogInfo();

            try
            {
                // Only the presence of the license key is logged, never its value.
                if (LicenseKey.WithStringContent())
                    "CommandLineManager: LicenseKey = [PROVIDED]".WixLogInfo();
                
            }
            catch
            {
            }
 

            "CommandLineManager: SilentMode = {0}".SafeFormat(IsInSilentMode).WixLogInfo();
            "CommandLineManager: ActivateSoundAssistance = {0}".SafeFormat(ActivateSoundAssistance).WixLogInfo();
        }

        private void UpdateInstallLogger()
        {
            InstallerLogger.Instance.MarkCommandLineArguments(CommandLineArguments.Independent);
        }
    }

    internal static class BootstrapperCommandLineExtensions
    {
        /// <summary>
        /// Returns false for a missing key or an empty value; otherwise the stored string is parsed
        /// again, so the "True" written by the extractor reads back as true.
        /// </summary>
        internal static bool SafeGetBooleanValue(this Dictionary<BootstrapperCmdArgument, string> dictionary, BootstrapperCmdArgument argument)
        {
            if (dictionary.ContainsKey(argument) == false)
                return false;

            var value = dictionary[argument];

            if (value.IsNullOrEmpty())
                return false;

            return value.ParseBooleanValue();
        }

        /// <summary>
        /// Builds the option dictionary from raw arguments. A bare word counts only if it is
        /// "silent". Each name=value pair is matched without regard to case, boolean values are
        /// normalised to "True" or "False", and text values keep their original case. For example,
        /// "Sound=1" stores "True" under ActivateSoundAssistance.
        /// </summary>
        internal static Dictionary<BootstrapperCmdArgument, string> SafeExtractCommandLineItems(this IEnumerable<string> arguments)
        {
            if (BootstrapperEditionServices.Instance.IsSupportingAutomatedInstallation() == false)
                return null;

            var result = new Dictionary<BootstrapperCmdArgument, string>();

            foreach (var argument in arguments)
            {
                // Lowercased only for the bare-word check; the split below uses the original
                // argument, so network paths and license keys keep their case.
                var loweredArgument = argument.ToLower();

                // Bare arguments other than "silent" are ignored.
                if (!loweredArgument.Contains("="))
                {
                    if (loweredArgument == "silent")
                        result.SafeAddKey(BootstrapperCmdArgument.IsInSilentMode, "true");
                    continue;
                }

                var keyValue = NameValueConfigHelper.SplitNameValueConfigLine(argument);

                if (keyValue.Key.IgnoreCaseEquals("manager") && keyValue.Value.WithStringContent())
                    result.SafeAddKey(BootstrapperCmdArgument.IsManagerAccount, keyValue.Value.ParseBooleanValue().ToString());

                // Both spellings of the key are accepted.
                if (keyValue.Key.IgnoreCaseEquals("licensekey") || keyValue.Key.IgnoreCaseEquals("licencekey"))
                {
                    if (keyValue.Value.WithStringContent())
                        result.SafeAddKey(BootstrapperCmdArgument.LicenseKey, keyValue.Value);
                }

                if (keyValue.Key.IgnoreCaseEquals("sound") && keyValue.Value.WithStringContent())
                    result.SafeAddKey(BootstrapperCmdArgument.ActivateSoundAssistance, keyValue.Value.ParseBooleanValue().ToString());

                if (keyValue.Key.IgnoreCaseEquals("network") && keyValue.Value.WithStringContent())
                    result.SafeAddKey(BootstrapperCmdArgument.NetworkPath, keyValue.Value);

                // "silent=false" records false, while the bare word "silent" records true.
                if (keyValue.Key.IgnoreCaseEquals("silent") && keyValue.Value.WithStringContent())
                    result.SafeAddKey(BootstrapperCmdArgument.IsInSilentMode, keyValue.Value.ParseBooleanValue().ToString());

                if (keyValue.Key.IgnoreCaseEquals("enterkey") && keyValue.Value.WithStringContent())
                    result.SafeAddKey(BootstrapperCmdArgument.EnterKey, keyValue.Value.ParseBooleanValue().ToString());

                if (keyValue.Key.IgnoreCaseEquals("rightarrowkey") && keyValue.Value.WithStringContent())
                    result.SafeAddKey(BootstrapperCmdArgument.RightArrowKey, keyValue.Value.ParseBooleanValue().ToString());                
            }

            return result;
        }

        /// <summary>
        /// Only "1" and "true", in any case, count as true; "yes" or "on" give false. Callers check
        /// for content first, since a null value would throw here.
        /// </summary>
        private static bool ParseBooleanValue(this string valuePart)
        {
            var lowerCaseValuePart = valuePart.ToLower();

            if (lowerCaseValuePart == "1")
                return true;

            if (lowerCaseValuePart == "true")
                return true;

            return false;
        }
    }
}
