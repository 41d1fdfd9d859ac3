using System;using System.Collections.Generic;using Syrira.Adapter.CentralWcfConnector.Clients;using Syrira.Adapter.Sampling.Interfaces;using Syrira.Infra.Auditing;using Syrira.Infra.CommonExtensions;namespace Syrira.Adapter.Sampling.Samplers
{
	public static class SmartOfficeRunner
	{
		public static bool InShuttingDownMode
		{
			get;
			set;
		}

		/// <summary>
		/// Logs and reports a failure, then rethrows; while shutting down the failure is swallowed
		/// unreported.
		/// </summary>
		public static void Run(string operationName, Action action)
		{
			try
			{
				action();
			} catch(Exception e)
			{
				if(!InShuttingDownMode)
				{
					M.W("Adapter Exception. Details={0}", e.ToString());
					// Reported key is the operation name plus the exception's full type name,
					// separated by a pipe.
					AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError(
						"{0}|{1}".SafeFormat(operationName, e.GetType().FullName), ""
					);

					throw;
				}
			}
		}

		/// <summary>
		/// Same as Run but never rethrows, and reports only the operation name.
		/// </summary>
		public static void SilentlyRun(string operationName, Action action)
		{
			try
			{
				action();
			} catch(Exception e)
			{
				if(!InShuttingDownMode)
				{
					M.W("Adapter Exception. Details={0}", e.ToString());
					AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError(operationName, "");
				}
			}
		}

		private static MonitoringHelper M = MonitoringHelper.Build(LogEntity.LOG_ENTITY_REMOTING_ADAPTER, LogLevel.DESCRIPTIVE);
	}
}
