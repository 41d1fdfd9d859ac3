using System;using System.Collections.Generic;using System.Runtime.InteropServices;using System.Threading.Tasks;using Syrira.Infra.Auditing;namespace Syrira.Adapter.Sampling.Samplers
{
	public static class ComSafetyExtensions
	{
		/// <summary>
		/// Decrements the runtime-callable wrapper's reference count; later use of the same wrapper
		/// from .NET may throw. An object that is not COM has no wrapper and is left alone.
		/// </summary>
		private static void ReleaseComObject<T>(this T o)
		{
			if(Marshal.IsComObject(o))
			{
				Marshal.ReleaseComObject(o);
			}
		}

		/// <summary>
		/// Null input skips the action; the object is left for the caller to release.
		/// </summary>
		public static void SafeComUseWithoutRelease<T>(this T o, Action<T> action)
		{
			if(o == null)
			{
				return;
			}

			action(o);
		}

		/// <summary>
		/// Releases the COM object even when the action throws, so the exception still propagates
		/// after release.
		/// </summary>
		public static void SafeComRelease<T>(this T o, Action<T> action)
		{
			if(o == null)
			{
				return;
			}

			try
			{
				action(o);
			} finally
			{
				o.ReleaseComObject();
			}
		}

		public static MonitoringHelper M = MonitoringHelper.Build(LogEntity.LOG_ENTITY_REMOTING_ADAPTER, LogLevel.ESSENTIAL);
	}
}
