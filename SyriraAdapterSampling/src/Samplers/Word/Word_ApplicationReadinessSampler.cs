using Syrira.Adapter.CentralWcfConnector.Clients;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Adapter.Sampling.Samplers;
using Syrira.Infra.Auditing;
using Syrira.Infra.CommonExtensions;
using Microsoft.Office.Interop.Word;

namespace Syrira.Adapter.Sampling.Samplers.Word
{
	/// <summary>
	/// Reports whether Word can be sampled, caching the answer once per round.
	/// </summary>
	internal class Word_ApplicationReadinessSampler : IScoping_ApplicationReadiness_Sampler
	{
		protected CachedParameter<bool> mApplicationReadiness = new CachedParameter<bool>();

		internal WordAccessor Accessor
		{
			get;
			set;
		}

		public bool Scoping_IsApplicationReadyForSampling()
		{
			if(mApplicationReadiness.ShouldEvaluate(Accessor.Round))
			{
				// A failure inside IsApplicationReady is caught there, so this path mostly reports
				// errors from caching itself.
				SmartOfficeRunner.Run("Word_ApplicationReadinessSampler|Scoping_IsApplicationReadyForSampling",
					() =>
					{			
						mApplicationReadiness.SetValue(IsApplicationReady(), Accessor.Round);
						
					});
			}

			return mApplicationReadiness.Value;
		}

		/// <summary>
		/// Starts at true; only a missing selection, missing application or read-only document
		/// turns it false.
		/// </summary>
		public bool IsApplicationReady()
		{
			var returnValue = true;

			try
			{
				Accessor.WorkWithSelection(selection =>
				{
					if(selection == null)
					{
						returnValue = false;
						return;
					}

					// The application object is not released here because it is reached through
					// the selection.
					selection.Application.SafeComUseWithoutRelease(application =>
					{
						if(application == null)
						{
							returnValue = false;
							return;
						}

						application.ActiveDocument.SafeComRelease(
							document =>
							{
								try
								{
									if(document != null && document.ReadOnly)
									{
										returnValue = false;
									}
								} catch
								{
									AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError("Word_ApplicationReadiness|document.ReadOnly", "");
								}
							}
						);

					});

				});
			} catch
			{
				AdapterPeripheralsWcfClient.Instance.Reporting_ReportAdapterError("Word_ApplicationReadiness|*GENERAL*", "");
			}

			return returnValue;
		}
	}
}
