/*
 * Keeps timing and progress figures for one installation scenario: start and end marks with log
 * lines, the highest progress percentage seen, and the time since the start.
 */
using System;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Deployment.Wix.Setup2.Bootstrapper.Components
{
	public class BootstrapperTelemetryManager
	{
		//-------------------------------------------------------------------------------
		public static BootstrapperTelemetryManager Create()
		{
			return new BootstrapperTelemetryManager();
		}
		private BootstrapperTelemetryManager()
		{
		}
		//-------------------------------------------------------------------------------
		private Boolean Scenario_HasStarted { get; set; }
		private DateTime Scenario_StartTime { get; set; }
		private Boolean Scenario_HasCompleted { get; set; }
		private DateTime Scenario_CompleteTime { get; set; }
		private Int32 Scenario_MaxProgressPercentageReached { get; set; }
		public void MarkScenarioStart()
		{
			Scenario_HasStarted = true;
			Scenario_StartTime = DateTime.Now;
			BootstrapperAdapterLogger.WixLogInfo("Scenario Started {0}".SafeFormat(DateTime.Now.ToString()));
		}
		public void MarkScenarioProgress(Int32 percentage)
		{
			// Keeps only the highest value, so progress that goes backwards never lowers it. The
			// value starts at 0, so negative percentages are ignored.
			if (percentage > Scenario_MaxProgressPercentageReached)
				Scenario_MaxProgressPercentageReached = percentage;
		}
		public void MarkScenarioEnd()
		{
			Scenario_HasCompleted = true;
			Scenario_CompleteTime = DateTime.Now;
			BootstrapperAdapterLogger.WixLogInfo("Scenario Ended {0}".SafeFormat(DateTime.Now.ToString()));
		}
		public Int32 GetMaxProgressValue()
		{
			return Scenario_MaxProgressPercentageReached;
		}
		public TimeSpan TimeSinceScenarioStarted()
		{
			// Before MarkScenarioStart is called, the elapsed time is zero rather than measured
			// from the default DateTime.
			if (!Scenario_HasStarted)
				return TimeSpan.Zero;
			return Scenario_StartTime.RelativeToNow();
		}
	}
}
