using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Adapter.Sampling.Samplers;
using Syrira.Infra.CommonExtensions;
using Microsoft.Office.Interop.Word;

namespace Syrira.Adapter.Sampling.Samplers.Word
{
	internal class Word_DocumentNameSampler : IScoping_DocumentName_Sampler
	{
		/// <summary>
		/// Returned until the first successful read of the document's full name.
		/// </summary>
		protected CachedParameter<string> mDocumentName = new CachedParameter<string>
		{
			Value = "Untitled"
		};

		internal WordAccessor Accessor
		{
			get;
			set;
		}	

		public string Scoping_DocumentName()
		{
			// Read at most once per round; when the read fails, the previous value remains.
			if(mDocumentName.ShouldEvaluate(Accessor.Round))
			{
				SmartOfficeRunner.Run("Word_DocumentNameSampler|Scoping_DocumentName",
					() =>
					{
						Accessor.WorkWithSelection(selection =>
						{
							selection.Document.SafeComRelease(document =>
							{
								var value = document.FullName;
								mDocumentName.SetValue(value, Accessor.Round);
							});

						});
					}
				);
			}

			return mDocumentName.Value;
		}

		/// <summary>
		/// Word documents have no email recipient, so this is always empty.
		/// </summary>
		public string Scoping_MainEmailRecipientName()
		{
			return string.Empty;
		}
	}
}
