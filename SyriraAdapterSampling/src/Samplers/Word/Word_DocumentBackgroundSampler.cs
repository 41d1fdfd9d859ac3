using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Adapter.Sampling.Samplers;
using Syrira.Infra.CommonExtensions;
using Microsoft.Office.Interop.Word;

namespace Syrira.Adapter.Sampling.Samplers.Word
{
	internal class Word_DocumentBackgroundSampler : IVisual_DocumentBackrgound_Sampler
	{
		/// <summary>
		/// Default returned until a background read succeeds.
		/// </summary>
		protected CachedParameter<int> mDocumentBackColor = new CachedParameter<int>
		{
			Value = 16777215
		};

		internal WordAccessor Accessor
		{
			get;
			set;
		}

		public int Visual_DocumentBackgroundColorInRGB()
		{
			// Only reads on rounds 0, 5, 10 ... 45; from round 50 on the last read or default
			// value is returned.
			if(Accessor.Round < 50 && (Accessor.Round % 5) == 0) // ON EVERY 5TH ROUND, NOT MORE THAN 50
			{
					SmartOfficeRunner.Run("Word_DocumentBackgroundSampler|Visual_DocumentBackgroundColorInRGB",
						() =>
						{
							Accessor.WorkWithSelection(
								selection =>
								{
									selection.Document.SafeComRelease(
										document =>
										{
											document.Background.SafeComRelease(
												background => background.Fill.SafeComRelease(
													fillFormat => fillFormat.ForeColor.SafeComRelease(forecolor =>
													{
														// Reading the fill color can mark the document as
														// modified, so the Saved flag is captured first and
														// restored afterwards.
														bool saved = document.Saved;                         
														var value = forecolor.RGB;

														// Saved is restored only when it was true, so a
														// document that had unsaved changes keeps that
														// state.
														if(saved)
														{
															document.Saved = saved;
														}

														mDocumentBackColor.SetValue(value, Accessor.Round);
													})
												)
											);
										}
									);
								}
							);
						});
			}

			return mDocumentBackColor.Value;
		}
	}
}
