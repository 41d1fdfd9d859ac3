/*
 * Extension methods that let any string be logged at a chosen level through the shared
 * ControlCenterLogger instance, as in "text".Warn().
 */
namespace Syrira.Applications.ControlCenter3.Core.Managers.Logging
{
	public static class ControlCenterLoggerExtensions
	{
		/// <summary>
		/// Each method passes the message on unchanged.
		/// </summary>
		public static void Debug(this string msg)
		{
			ControlCenterLogger.Instance.Debug(msg);
		}
		public static void Info(this string msg)
		{
			ControlCenterLogger.Instance.Info(msg);
		}
		public static void Warn(this string msg)
		{
			ControlCenterLogger.Instance.Warn(msg);
		}
		public static void Error(this string msg)
		{
			ControlCenterLogger.Instance.Error(msg);
		}
		public static void Fatal(this string msg)
		{
			ControlCenterLogger.Instance.Fatal(msg);
		}
	}
}
