using System;
using System.Drawing;
using System.Globalization;
using Syrira.Adapter.CentralWcfConnector.SuggestionMakerWcfRef;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Adapter.Sampling.Samplers;

namespace Syrira.Adapter.Sampling
{
	/// <summary>
	/// Facade that forwards each sampling and insertion call to the per-concern sampler assigned to
	/// the matching internal property; every property must be set before its methods are called.
	/// </summary>
	public class ApplicationSampler:
		IScoping_ApplicationReadiness_Sampler, 
		IScoping_DocumentName_Sampler,
		IScoping_DocumentEditingPart_Sampler,
		IScoping_TextSelection_Sampler,
		ITextual_MainDocumentEntireText_Sampler,
		ITextual_Textblock_Sampler,
		ITextual_Textblock_HiddenObjects_Sampler,
		ITextual_DocumentEditingPartsText_Sampler,
		ITextual_ApplicationText_Insertor,
		IVisual_DocumentProperties_Sampler,
		IVisual_Font_Sampler,
		IVisual_DocumentBackrgound_Sampler,
		IVisual_ApplicationNativeAttributes_Sampler,
		IVisual_CaretPosition_Sampler,
		ITextual_RecentDocumentsText_Sampler
	{
		/// <summary>
		/// Callback for advancing the shared round counter; the per-round caches in the samplers
		/// compare against that counter.
		/// </summary>
		public Action ProgressToNextRound
		{
			get;
			set;
		}        

		internal Application_Round_Accessor RoundAccessor
		{
			get;
			set;
		}

		public bool ShouldOverrideCoordinatesSystem
		{
			get;
			internal set;
		}

		/// <summary>
		/// Shared counter read by the samplers' caches; it is -1 until the first advance.
		/// </summary>
		public long Round
		{
			get
			{
				return RoundAccessor.Round;
			}
		}

		internal IScoping_ApplicationReadiness_Sampler ScopingApplicationReadinessSampler
		{
			get;
			set;
		}

		internal IScoping_DocumentName_Sampler ScopingDocumentNameSampler
		{
			get;
			set;
		}

		internal IScoping_DocumentEditingPart_Sampler ScopingDocumentEditingPartSampler
		{
			get;
			set;
		}

		internal IScoping_TextSelection_Sampler ScopingTextSelectionSampler
		{
			get;
			set;
		}

		internal ITextual_MainDocumentEntireText_Sampler TextualEntireDocumentTextSampler
		{
			get;
			set;
		}

		internal ITextual_Textblock_Sampler TextualTextblockSampler
		{
			get;
			set;
		}

		internal ITextual_Textblock_HiddenObjects_Sampler TextualTextblockHiddenObjectsSampler
		{
			get;
			set;
		}

		internal ITextual_ApplicationText_Insertor TextualApplicationTextInsertor
		{
			get;
			set;
		}

		internal ITextual_DocumentEditingPartsText_Sampler TextualDocumentEditingPartsSampler
		{
			get;
			set;
		}

		internal IVisual_DocumentProperties_Sampler VisualDocumentPropertiesSampler
		{
			get;
			set;
		}

		internal IVisual_Font_Sampler VisualFontSampler
		{
			get;
			set;
		}

		internal IVisual_DocumentBackrgound_Sampler VisualDocumentBackrgoundSampler
		{
			get;
			set;
		}

		internal IVisual_ApplicationNativeAttributes_Sampler VisualApplicationNativeAttributesSampler
		{
			get;
			set;
		}

		internal IVisual_CaretPosition_Sampler VisualApplicationCaretPositionSampler
		{
			get;
			set;
		}

		internal ITextual_RecentDocumentsText_Sampler Textual_RecentDocumentsText_Sampler
		{
			get;
			set;
		}

		public bool Scoping_IsApplicationReadyForSampling()
		{
			return ScopingApplicationReadinessSampler.Scoping_IsApplicationReadyForSampling();
		}

		public string Scoping_DocumentName()
		{
			return ScopingDocumentNameSampler.Scoping_DocumentName();
		}

		public string Scoping_MainEmailRecipientName()
		{
			return ScopingDocumentNameSampler.Scoping_MainEmailRecipientName();
		}

		public DocumentEditingPart Scoping_EditingPart()
		{
			return ScopingDocumentEditingPartSampler.Scoping_EditingPart();
		}

		public int Scoping_CurrentCaretIndexInDocument()
		{
			return ScopingTextSelectionSampler.Scoping_CurrentCaretIndexInDocument();
		}

		public string Textual_MainDocumentEntireText()
		{
			return TextualEntireDocumentTextSampler.Textual_MainDocumentEntireText();
		}

		public string Textual_Previous_Textblock_Text()
		{
			return TextualTextblockSampler.Textual_Previous_Textblock_Text();
		}

		public int Textual_Previous_Textblock_Index()
		{
			return TextualTextblockSampler.Textual_Previous_Textblock_Index();
		}

		public string Textual_Current_Textblock_Text()
		{
			return TextualTextblockSampler.Textual_Current_Textblock_Text();
		}

		public int Textual_Current_Textblock_Index()
		{
			return TextualTextblockSampler.Textual_Current_Textblock_Index();
		}

		public string Textual_Next_Textblock_Text()
		{
			return TextualTextblockSampler.Textual_Next_Textblock_Text();
		}

		public int Textual_Next_Textblock_Index()
		{
			return TextualTextblockSampler.Textual_Next_Textblock_Index();
		}

		public bool Visual_InsideATable()
		{
			return VisualDocumentPropertiesSampler.Visual_InsideATable();
		}

		public Microsoft.Office.Interop.Word.WdParagraphAlignment Visual_Alignment()
		{
			return VisualDocumentPropertiesSampler.Visual_Alignment();
		}

		public int Visual_DocumentBackgroundColorInRGB()
		{
			return VisualDocumentBackrgoundSampler.Visual_DocumentBackgroundColorInRGB();
		}

		public int Visual_ZoomFactorInPercentage()
		{
			return VisualDocumentPropertiesSampler.Visual_ZoomFactorInPercentage();
		}

		public string Visual_FontName()
		{
			return VisualFontSampler.Visual_FontName();
		}

		public float Visual_FontSize()
		{
			return VisualFontSampler.Visual_FontSize();
		}

		public bool Visual_IsFontItalic()
		{
			return VisualFontSampler.Visual_IsFontItalic();
		}

		public int Visual_FontColorInRGB()
		{
			return VisualFontSampler.Visual_FontColorInRGB();
		}

		public string Textual_DocumentEditingPartCurrentText(DocumentEditingPart editingPart)
		{
			return TextualDocumentEditingPartsSampler.Textual_DocumentEditingPartCurrentText(editingPart);
		}

		public Point Visual_CaretPosition()
		{
			return VisualApplicationCaretPositionSampler.Visual_CaretPosition();
		}

		public int Visual_CaretHeight()
		{
			return VisualApplicationCaretPositionSampler.Visual_CaretHeight();
		}

		/// <summary>
		/// The ByReference calls return whatever the native-attributes sampler returns, with
		/// nothing added here.
		/// </summary>
		public Point Visual_CursorPosition_ByReference()
		{
			return VisualApplicationNativeAttributesSampler.Visual_CursorPosition_ByReference();
		}

		public Rectangle Visual_WindowSizeAndPosition_ByReference()
		{
			return VisualApplicationNativeAttributesSampler.Visual_WindowSizeAndPosition_ByReference();
		}

		public CultureInfo Visual_CurrentInputLanguage()
		{
			return VisualApplicationNativeAttributesSampler.Visual_CurrentInputLanguage();
		}

		public bool Textual_InsertTextIntoCurrentCaret(string text, PrefixReplacementArgs replacePrefix)
		{
			return TextualApplicationTextInsertor.Textual_InsertTextIntoCurrentCaret(text, replacePrefix);
		}

		public void Textual_RemoveLastTypedSpaceCharacter()
		{
			TextualApplicationTextInsertor.Textual_RemoveLastTypedSpaceCharacter();
		}

		public bool Textual_Current_Textblock_HavingHiddenObjects(bool insideATable)
		{
			return TextualTextblockHiddenObjectsSampler.Textual_Current_Textblock_HavingHiddenObjects(insideATable);
		}

		public string Textual_Current_Textblock_LockdownString()
		{
			return TextualTextblockHiddenObjectsSampler.Textual_Current_Textblock_LockdownString();
		}

		/// <summary>
		/// Arguments pass through unchanged; their limits are applied by the recent-documents
		/// sampler.
		/// </summary>
		public RecentDocumentEntry[] Textual_RecentDocumentsText(int maxItems, int maxDaysAgo, double timeout)
		{
			return Textual_RecentDocumentsText_Sampler.Textual_RecentDocumentsText(maxItems, maxDaysAgo, timeout);
		}
	}
}
