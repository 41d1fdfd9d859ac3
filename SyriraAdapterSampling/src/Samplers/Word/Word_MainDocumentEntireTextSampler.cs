using System.Collections.Generic;using System.Text;using Syrira.Adapter.Sampling.Interfaces;using Syrira.Adapter.Sampling.Samplers;using Syrira.Infra.CommonExtensions;using Microsoft.Office.Interop.Word;namespace Syrira.Adapter.Sampling.Samplers.Word
{
	internal class Word_MainDocumentEntireTextSampler : ITextual_MainDocumentEntireText_Sampler
	{
		/// <summary>
		/// Starts with no value, so before any successful read this returns null.
		/// </summary>
		protected CachedParameter<string> mDocumentText = new CachedParameter<string>();

		internal WordAccessor Accessor
		{
			get;
			set;
		}

		public string Textual_MainDocumentEntireText()
		{
			if(mDocumentText.ShouldEvaluate(Accessor.Round))
			{
				SmartOfficeRunner.Run("Word_MainDocumentEntireTextSampler|Textual_MainDocumentEntireText",
					() =>
					{
						Accessor.WorkWithSelection(selection =>
						{
							selection.Document.SafeComRelease(document =>
							{
								var sb = new StringBuilder();

								document.StoryRanges.SafeComRelease(
									ranges =>
									{
										// Each story range is released after its check; only the
										// main text story contributes text.
										foreach(Range rangeIteration in ranges)
										{
											rangeIteration.SafeComRelease(range =>
											{
												if(range.StoryType == WdStoryType.wdMainTextStory)
												{
													sb.Append(rangeIteration.Text);
												}
											});

										}
									});

								// Several main-story ranges, if present, are concatenated in
								// enumeration order with no separator.
								var value = sb.ToString();

								mDocumentText.SetValue(value, Accessor.Round);
							});						
						});
					}
				);
			}

			return mDocumentText.Value;
		}
	}
}
