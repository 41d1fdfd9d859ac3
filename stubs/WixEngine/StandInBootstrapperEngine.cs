// Stands in for the native WiX burn engine: the IBootstrapperEngine that setup.exe hands to the
// managed BootstrapperCore.dll (NuGet wix 3.14.1, tools/sdk), which is used here as it is.
// It keeps string and numeric variables, records Detect, Plan, Apply and Quit, and raises the
// application's events on its own thread as burn does.
using System;
using System.Collections.Generic;
using System.Reflection;
using System.Runtime.InteropServices;
using System.Text;
using System.Threading;
using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Syrira.Stubs.WixEngine
{
    public class StandInBootstrapperEngine : IBootstrapperEngine
    {
        #region Fields and Properties

        private const int S_OK = 0;
        private const int E_NOTFOUND = unchecked((int)0x80070490);
        private const int E_INSUFFICIENT_BUFFER = unchecked((int)0x8007007A);
        private const int E_INVALIDDATA = unchecked((int)0x8007000D);
        private const int E_NOTIMPL = unchecked((int)0x80004001);

        /// <summary>HRESULT of ERROR_INSTALL_USEREXIT (1602), what burn reports for a cancelled apply.</summary>
        public const int E_USEREXIT = unchecked((int)0x80070642);

        private readonly Dictionary<string, object> m_Variables = new Dictionary<string, object>(StringComparer.OrdinalIgnoreCase);

        public BootstrapperApplication App { get; private set; }

        /// <summary>"Detect", "Plan Install", "Apply", "Quit 0", in call order.</summary>
        public readonly List<string> Calls = new List<string>();

        /// <summary>The machine as detection finds it: versions of related bundles, and package states.</summary>
        public readonly List<Version> RelatedBundles = new List<Version>();

        public readonly Dictionary<string, PackageState> Packages = new Dictionary<string, PackageState>();

        /// <summary>What the last Plan requested for each related bundle.</summary>
        public readonly List<RequestState> RelatedBundleRequests = new List<RequestState>();

        public LaunchAction PlannedAction { get; private set; }

        /// <summary>Progress events of one apply, evenly spread over 0-100.</summary>
        public int ApplySteps { get; set; } = 5;

        public int StepMilliseconds { get; set; } = 20;

        /// <summary>When set, the apply stops at this step with an error of this Win32 code.</summary>
        public int FailAtStep { get; set; }

        public int FailWithCode { get; set; } = 1603;

        #endregion

        #region Attach

        /// <summary>
        /// Does what burn's BootstrapperApplicationFactory does after creating the application:
        /// sets its Engine (wrapping this engine) and its Command.
        /// </summary>
        public static StandInBootstrapperEngine Attach(BootstrapperApplication app, LaunchAction action, string commandLine = "")
        {
            var engine = new StandInBootstrapperEngine { App = app };

            const BindingFlags flags = BindingFlags.Instance | BindingFlags.NonPublic | BindingFlags.Public;

            var managedEngine = typeof(Engine).GetConstructor(flags, null, new[] { typeof(IBootstrapperEngine) }, null)
                                              .Invoke(new object[] { engine });
            typeof(BootstrapperApplication).GetProperty("Engine").GetSetMethod(true).Invoke(app, new[] { managedEngine });

            object command = new Command();
            typeof(Command).GetField("action", flags).SetValue(command, action);
            typeof(Command).GetField("display", flags).SetValue(command, Display.Full);
            typeof(Command).GetField("wzCommandLine", flags).SetValue(command, commandLine);
            typeof(BootstrapperApplication).GetProperty("Command").GetSetMethod(true).Invoke(app, new[] { command });

            return engine;
        }

        private IBootstrapperApplication Events
        {
            get { return App; }
        }

        /// <summary>
        /// Burn calls the application back on its own thread; a handler's exception ends only that call.
        /// </summary>
        private void OnEngineThread(Action work)
        {
            var thread = new Thread(() =>
                                    {
                                        try
                                        {
                                            work();
                                        }
                                        catch (Exception)
                                        {
                                        }
                                    });
            thread.IsBackground = true;
            thread.Start();
        }

        /// <summary>
        /// A handler's exception reaches burn as a failed HRESULT and the apply goes on.
        /// </summary>
        private void Raise(Func<Result> callback)
        {
            try
            {
                callback();
            }
            catch (Exception)
            {
            }
        }

        private void Record(string call)
        {
            lock (Calls)
                Calls.Add(call);
        }

        #endregion

        #region Variables

        public int GetVariableNumeric(string wzVariable, out long pllValue)
        {
            pllValue = 0;
            object value;
            if (!m_Variables.TryGetValue(wzVariable, out value))
                return E_NOTFOUND;

            if (value is long)
            {
                pllValue = (long)value;
                return S_OK;
            }

            return long.TryParse(value.ToString(), out pllValue) ? S_OK : E_INVALIDDATA;
        }

        /// <summary>
        /// Writes the value as a null-terminated UTF-16 string when it fits pcchValue characters;
        /// otherwise returns E_INSUFFICIENT_BUFFER with the needed size, as burn does.
        /// </summary>
        public int GetVariableString(string wzVariable, IntPtr wzValue, ref int pcchValue)
        {
            object value;
            if (!m_Variables.TryGetValue(wzVariable, out value))
                return E_NOTFOUND;

            var text = value.ToString();
            if (wzValue == IntPtr.Zero || pcchValue < text.Length + 1)
            {
                pcchValue = text.Length + 1;
                return E_INSUFFICIENT_BUFFER;
            }

            var chars = (text + "\0").ToCharArray();
            Marshal.Copy(chars, 0, wzValue, chars.Length);
            pcchValue = text.Length;
            return S_OK;
        }

        public int GetVariableVersion(string wzVariable, out long pqwValue)
        {
            pqwValue = 0;
            object value;
            if (!m_Variables.TryGetValue(wzVariable, out value))
                return E_NOTFOUND;

            pqwValue = Engine.VersionToLong(Version.Parse(value.ToString()));
            return S_OK;
        }

        public void SetVariableNumeric(string wzVariable, long llValue)
        {
            m_Variables[wzVariable] = llValue;
        }

        public void SetVariableString(string wzVariable, IntPtr wzValue)
        {
            m_Variables[wzVariable] = Marshal.PtrToStringUni(wzValue);
        }

        public void SetVariableVersion(string wzVariable, long qwValue)
        {
            m_Variables[wzVariable] = Engine.LongToVersion(qwValue).ToString();
        }

        #endregion

        #region Detect, Plan, Apply, Quit

        /// <summary>
        /// Reports each related bundle and each package, then completion.
        /// </summary>
        public void Detect(IntPtr hwndParent)
        {
            Record("Detect");

            OnEngineThread(() =>
                           {
                               foreach (var version in RelatedBundles.ToArray())
                                   Events.OnDetectRelatedBundle("{" + version + "}", RelationType.Upgrade, "", true, Engine.VersionToLong(version), RelatedOperation.None);

                               foreach (var package in new Dictionary<string, PackageState>(Packages))
                                   Events.OnDetectPackageComplete(package.Key, S_OK, package.Value);

                               Events.OnDetectComplete(S_OK);
                           });
        }

        /// <summary>
        /// Asks the application what to do with each related bundle, then completes the plan.
        /// </summary>
        public void Plan(LaunchAction action)
        {
            Record("Plan " + action);
            PlannedAction = action;

            OnEngineThread(() =>
                           {
                               RelatedBundleRequests.Clear();
                               foreach (var version in RelatedBundles.ToArray())
                               {
                                   var state = action == LaunchAction.Uninstall ? RequestState.Absent : RequestState.Present;
                                   Events.OnPlanRelatedBundle("{" + version + "}", ref state);
                                   RelatedBundleRequests.Add(state);
                               }

                               Events.OnPlanComplete(S_OK);
                           });
        }

        /// <summary>
        /// Raises the progress events; a Cancel answer or a set FailAtStep ends the apply with an
        /// error status. A successful apply leaves the packages present (or absent after an
        /// uninstall plan) and removes related bundles the plan requested absent.
        /// </summary>
        public void Apply(IntPtr hwndParent)
        {
            Record("Apply");

            OnEngineThread(() =>
                           {
                               var status = Events.OnApplyBegin() == Result.Cancel ? E_USEREXIT : S_OK;

                               for (var step = 1; step <= ApplySteps && status == S_OK; step++)
                               {
                                   Thread.Sleep(StepMilliseconds);

                                   if (step == FailAtStep)
                                   {
                                       Raise(() => Events.OnError(ErrorType.WindowsInstaller, "Syrira", FailWithCode, "Apply failed", 0, 0, new string[0], 0));
                                       status = unchecked((int)0x80070000 | FailWithCode);
                                       break;
                                   }

                                   var percentage = step * 100 / ApplySteps;
                                   if (Events.OnProgress(percentage, percentage) == Result.Cancel)
                                       status = E_USEREXIT;
                               }

                               if (status == S_OK)
                               {
                                   foreach (var id in new List<string>(Packages.Keys))
                                       Packages[id] = PlannedAction == LaunchAction.Uninstall ? PackageState.Absent : PackageState.Present;

                                   for (var i = RelatedBundleRequests.Count - 1; i >= 0; i--)
                                       if (RelatedBundleRequests[i] == RequestState.Absent)
                                           RelatedBundles.RemoveAt(i);
                               }

                               Events.OnApplyComplete(status, ApplyRestart.None);
                           });
        }

        public void Quit(int dwExitCode)
        {
            Record("Quit " + dwExitCode);
        }

        public void Log(LogLevel level, string wzMessage)
        {
        }

        #endregion

        #region Not used by the application

        public void CloseSplashScreen()
        {
        }

        public int Elevate(IntPtr hwndParent)
        {
            return S_OK;
        }

        public int EscapeString(string wzIn, StringBuilder wzOut, ref int pcchOut)
        {
            return E_NOTIMPL;
        }

        public void EvaluateCondition(string wzCondition, out bool pf)
        {
            throw new NotImplementedException();
        }

        public int FormatString(string wzIn, StringBuilder wzOut, ref int pcchOut)
        {
            return E_NOTIMPL;
        }

        public void GetPackageCount(out int pcPackages)
        {
            pcPackages = Packages.Count;
        }

        public void LaunchApprovedExe(IntPtr hwndParent, string wzApprovedExeForElevationId, string wzArguments, int dwWaitForInputIdleTimeout)
        {
            throw new NotImplementedException();
        }

        public void SendEmbeddedError(int dwErrorCode, string wzMessage, int dwUIHint, out int pnResult)
        {
            throw new NotImplementedException();
        }

        public void SendEmbeddedProgress(int dwProgressPercentage, int dwOverallProgressPercentage, out int pnResult)
        {
            throw new NotImplementedException();
        }

        public void SetDownloadSource(string wzPackageOrContainerId, string wzPayloadId, string wzUrl, string wzUser, string wzPassword)
        {
            throw new NotImplementedException();
        }

        public void SetLocalSource(string wzPackageOrContainerId, string wzPayloadId, string wzPath)
        {
            throw new NotImplementedException();
        }

        public void SetUpdate(string wzLocalSource, string wzDownloadSource, long qwValue, UpdateHashType hashType, byte[] rgbHash, int cbHash)
        {
            throw new NotImplementedException();
        }

        #endregion
    }
}
