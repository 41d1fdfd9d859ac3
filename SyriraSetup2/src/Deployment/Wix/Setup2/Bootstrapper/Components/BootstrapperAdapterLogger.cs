/*
 * Extension methods that write tagged messages to the WiX engine log. ConnectAppToLogger must
 * supply the application first, and in mock mode nothing is written.
 */
using Syrira.Infra.PortableLibrary.CoreExtensions;

using Microsoft.Tools.WindowsInstallerXml.Bootstrapper;

namespace Syrira.Deployment.Wix.Setup2.Bootstrapper.Components
{
    public static class BootstrapperAdapterLogger
    {
        #region Property

        private static BootstrapperApplication App { get; set; }

        #endregion

        internal static void ConnectAppToLogger(BootstrapperApplication app)
        {
            App = app;
        }

        public static void WixLogInfo(this string msg)
        {
            Log(LogLevel.Standard, msg);
        }

        public static void WixLogDebug(this string msg)
        {
            Log(LogLevel.Debug, msg);
        }

        public static void WixLogError(this string msg)
        {
            Log(LogLevel.Error, msg);
        }

        private static void Log(LogLevel level, string msg)
        {
            if (BootstrapperMocker.Instance.IsInMockMode)
                return;

            // Every level goes to the same engine log; only the level argument differs.
            App.Engine.Log(level, msg.WrapSyriraLogMsg());
        }

        private static string WrapSyriraLogMsg(this string msg)
        {
            // A null or empty message is logged as an empty string, without the tag.
            if (msg.IsNullOrEmpty())
                return string.Empty;

            return "[LKLOG] : {0}".SafeFormat(msg);
        }
    }
}
