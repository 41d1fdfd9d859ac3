using Syrira.Adapter.Sampling.Samplers;
using Syrira.Adapter.Sampling.Samplers.Telneren;
using Syrira.Adapter.Sampling.Samplers.NativeWinApi;
using Syrira.Adapter.Sampling.Samplers.Outlook;
using Syrira.Adapter.Sampling.Samplers.Powerpoint;
using Syrira.Adapter.Sampling.Samplers.Word;
using Syrira.Adapter.Sampling.Samplers.WordAndOutlook;

using Syrira.Infra.CommonExtensions;
using Microsoft.Office.Interop.Outlook;
using Microsoft.Office.Interop.PowerPoint;
using Microsoft.Office.Interop.Word;
using Application = Microsoft.Office.Interop.PowerPoint.Application;

namespace Syrira.Adapter.Sampling.Factory
{
  /// <summary>
  /// Builds one ApplicationSampler per host application. Each sampler is wired to accessors for
  /// that host.
  /// </summary>
  public class ApplicationSamplersFactory
  {
    /// <summary>
    /// A shared instance. It holds no state, so every Create call builds fresh objects.
    /// </summary>
    public static volatile ApplicationSamplersFactory Instance = new ApplicationSamplersFactory();


    /// <summary>
    /// Builds the slide-editor sampler. Every accessor-based sampler shares ppAccessor, so they all
    /// see one round counter.
    /// </summary>
    public ApplicationSampler CreatePowerpointSampler(Application powerpointApplication)
    {
      var applicationSampler = new ApplicationSampler();
      // A new round accessor per sampler; each application's cache rounds advance independently.
      var roundAccessor = new Application_Round_Accessor();

      var ppAccessor = new PowerpointAccessor {
        RoundAccessor = roundAccessor,
        Application = powerpointApplication
      };
      applicationSampler.RoundAccessor = roundAccessor;
      applicationSampler.ScopingApplicationReadinessSampler = new Powerpoint_ApplicationReadiness_Sampler {
        Accessor = ppAccessor
      };
      applicationSampler.ScopingDocumentEditingPartSampler = new Powerpoint_DocumentEditingPart_Sampler {
        Accessor = ppAccessor
      };
      applicationSampler.ScopingDocumentNameSampler = new Powerpoint_DocumentName_Sampler {
          Accessor = ppAccessor
      };
      applicationSampler.ScopingTextSelectionSampler = new Powerpoint_TextSelection_Sampler {
        Accessor = ppAccessor
      };
      applicationSampler.TextualTextblockSampler = new Powerpoint_Textblock_Sampler {
        Accessor = ppAccessor
      };
      // These two samplers are built without an accessor and so do not read the presentation.
      applicationSampler.TextualTextblockHiddenObjectsSampler = new Powerpoint_HiddenObjects_Sampler();
      applicationSampler.TextualDocumentEditingPartsSampler = new Powerpoint_DocumentEditingPartsText_Sampler();
      applicationSampler.TextualEntireDocumentTextSampler = new Powerpoint_MainDocumentEntireText_Sampler {
        Accessor = ppAccessor
      };
      applicationSampler.TextualApplicationTextInsertor = new Powerpoint_ApplicationText_Insertor {
        Accessor = ppAccessor
      };
      applicationSampler.VisualDocumentPropertiesSampler = new Powerpoint_DocumentProperties_Sampler {
        Accessor = ppAccessor
      };
      applicationSampler.VisualDocumentBackrgoundSampler = new Powerpoint_DocumentBackrgound_Sampler {
          Accessor = ppAccessor
      };
      applicationSampler.VisualFontSampler = new Poweproint_Font_Sampler {
        Accessor = ppAccessor
      };
      // Native attributes and caret position each get their own NativeApi instance rather than one
      // shared object.
      applicationSampler.VisualApplicationNativeAttributesSampler = new NativeApi_UserMode_ApplicationUserInterfaceSampler();
      applicationSampler.VisualApplicationCaretPositionSampler = new NativeApi_UserMode_ApplicationUserInterfaceSampler();
      applicationSampler.Textual_RecentDocumentsText_Sampler = new Powerpoint_RecentDocumentsSampler();
      // ppAccessor.RoundAccessor is the same object as roundAccessor, so this advances the round
      // that every sampler above caches against.
      applicationSampler.ProgressToNextRound = () => ppAccessor.RoundAccessor.ProgessToNextRound();
      return applicationSampler;
    }

    /// <summary>
    /// Builds the sampler for the built-in rich-text editor. No recent-documents sampler is set
    /// here, unlike the other builders.
    /// </summary>
    public ApplicationSampler CreateTelnerenSampler(System.Windows.Controls.RichTextBox telnerenDocument)
    {
      var applicationSampler = new ApplicationSampler();
      var roundAccessor = new Application_Round_Accessor();

      // All editor samplers share this accessor. They read the same RichTextBox and the same
      // round.
      var telnerenAccessor = new TelnerenAccessor
      {
        RoundAccessor = roundAccessor,
        Document = telnerenDocument
      };
      applicationSampler.RoundAccessor = roundAccessor;
      applicationSampler.ScopingApplicationReadinessSampler = new Telneren_SelectionBased_ApplicationReadinessSampler
      {
        Accessor = telnerenAccessor
      };
      // Built without an accessor, so it cannot read the editor.
      applicationSampler.ScopingDocumentEditingPartSampler = new Telneren_SelectionBased_DocumentEditingPartSampler();
      applicationSampler.ScopingDocumentNameSampler = new Telneren_SelectionBased_DocumentNameSampler {
          Accessor = telnerenAccessor
      };
      applicationSampler.ScopingTextSelectionSampler = new Telneren_SelectionBased_ScopingTextSelectionSampler
      {
        Accessor = telnerenAccessor
      };
      applicationSampler.TextualTextblockSampler = new Telneren_SelectionBased_TextualTextblockSampler {
        Accessor = telnerenAccessor
      };
      applicationSampler.TextualTextblockHiddenObjectsSampler = new Telneren_SelectionBased_TextualTextblockHiddenObjectsSampler();
      applicationSampler.TextualDocumentEditingPartsSampler = new Telneren_SelectionBased_DocumentEditingPartTextSampler {
        Accessor = telnerenAccessor
      };
      applicationSampler.TextualEntireDocumentTextSampler = new Telneren_SelectionBased_MainDocumentEntireTextSampler {
        Accessor = telnerenAccessor
      };
      applicationSampler.TextualApplicationTextInsertor = new Telneren_SelectionBased_TextualApplicationTextInsertor {
        Accessor = telnerenAccessor
      };
      applicationSampler.VisualDocumentPropertiesSampler = new Telneren_SelectionBased_DocumentPropertiesSampler {
        Accessor = telnerenAccessor
      };
      applicationSampler.VisualDocumentBackrgoundSampler = new Telneren_SelectionBased_DocumentBackgroundSampler {
          Accessor = telnerenAccessor
      };
      applicationSampler.VisualFontSampler = new Telneren_SelectionBased_FontSampler {
          Accessor = telnerenAccessor
      };
      applicationSampler.VisualApplicationNativeAttributesSampler = new NativeApi_UserMode_ApplicationUserInterfaceSampler();
      applicationSampler.VisualApplicationCaretPositionSampler = new NativeApi_UserMode_ApplicationUserInterfaceSampler();
      // Advancing this round makes every CachedParameter in the editor samplers re-read on its
      // next call.
      applicationSampler.ProgressToNextRound = roundAccessor.ProgessToNextRound;
      return applicationSampler;
    }

    /// <summary>
    /// Builds the word-processor sampler. Word and Outlook share most sampler classes through the
    /// WordAndOutlook family.
    /// </summary>
    public ApplicationSampler CreateWordSampler(Microsoft.Office.Interop.Word.Application applicationInstance)
    {
      var applicationSampler = new ApplicationSampler();
      var roundAccessor = new Application_Round_Accessor();

      // WordAccessor.Create ties the accessor to this round accessor, so its samplers cache
      // against the same round.
      var wordAccessor = WordAccessor.Create(applicationInstance, roundAccessor);
      applicationSampler.RoundAccessor = roundAccessor;
      applicationSampler.ScopingApplicationReadinessSampler = new Word_ApplicationReadinessSampler {
          Accessor = wordAccessor
      };
      applicationSampler.ScopingDocumentEditingPartSampler = new WordAndOutlook_DocumentEditingPartSampler {
        Accessor = wordAccessor
      };
      applicationSampler.ScopingDocumentNameSampler = new Word_DocumentNameSampler {
          Accessor = wordAccessor
      };
      applicationSampler.ScopingTextSelectionSampler = new WordAndOutlook_ScopingTextSelectionSampler {
        Accessor = wordAccessor
      };
      applicationSampler.TextualTextblockSampler = new WordAndOutlook_TextualTextblockSampler {
        Accessor = wordAccessor
      };
      applicationSampler.TextualTextblockHiddenObjectsSampler = new WordAndOutlook_TextualTextblockHiddenObjectsSampler {
        Accessor = wordAccessor
      };
      applicationSampler.TextualDocumentEditingPartsSampler = new WordAndOutlook_DocumentEditingPartTextSampler {
        Accessor = wordAccessor
      };
      applicationSampler.TextualEntireDocumentTextSampler = new Word_MainDocumentEntireTextSampler() {
        Accessor = wordAccessor
      };
      applicationSampler.TextualApplicationTextInsertor = new WordAndOutlook_TextualApplicationTextInsertor {
        Accessor = wordAccessor
      };
      applicationSampler.VisualDocumentPropertiesSampler = new WordAndOutlook_DocumentPropertiesSampler {
        Accessor = wordAccessor
      };
      applicationSampler.VisualDocumentBackrgoundSampler = new Word_DocumentBackgroundSampler {
          Accessor = wordAccessor
      };
      applicationSampler.VisualFontSampler = new WordAndOutlook_FontSampler {
        Accessor = wordAccessor
      };
      applicationSampler.VisualApplicationNativeAttributesSampler = new NativeApi_UserMode_ApplicationUserInterfaceSampler();
      applicationSampler.Textual_RecentDocumentsText_Sampler = new Word_RecentDocumentsSampler {
          Accessor = wordAccessor
      };

      // Version 14 gets its own caret sampler and the coordinate override. All other versions use
      // the native window-based caret position.
      if (applicationInstance.Version.IsOffice2010Version())
      {
        // Set only in the version 14 branch, so the override stays at its default elsewhere.
        applicationSampler.ShouldOverrideCoordinatesSystem = true;
        applicationSampler.VisualApplicationCaretPositionSampler = new Word_Office2010CaretPositionSampler
        {
          Accessor = wordAccessor
        };
      }
      else
      {
        applicationSampler.VisualApplicationCaretPositionSampler =
            new NativeApi_UserMode_ApplicationUserInterfaceSampler();
      }
      // Must be assigned last; calling it advances the round for every sampler wired above.
      applicationSampler.ProgressToNextRound = roundAccessor.ProgessToNextRound;
      return applicationSampler;
    }

    /// <summary>
    /// Builds the mail-client sampler. It mirrors the Word builder but uses Outlook name,
    /// entire-text, background and recent-document samplers.
    /// </summary>
    public ApplicationSampler CreateOutlookSampler(Microsoft.Office.Interop.Outlook.Application applicationInstance)
    {
      ApplicationSampler applicationSampler = new ApplicationSampler();
      var roundAccessor = new Application_Round_Accessor();

      var outlookAccessor = OutlookAccessor.Create(applicationInstance, roundAccessor);
      applicationSampler.RoundAccessor = roundAccessor;
      applicationSampler.ScopingApplicationReadinessSampler = new Outlook_ApplicationReadinessSampler {
          Accessor = outlookAccessor
      };
      applicationSampler.ScopingDocumentEditingPartSampler = new WordAndOutlook_DocumentEditingPartSampler {
        Accessor = outlookAccessor
      };
      applicationSampler.ScopingDocumentNameSampler = new Outlook_DocumentNameSampler {
          Accessor = outlookAccessor
      };
      applicationSampler.ScopingTextSelectionSampler = new WordAndOutlook_ScopingTextSelectionSampler {
        Accessor = outlookAccessor
      };
      applicationSampler.TextualTextblockSampler = new WordAndOutlook_TextualTextblockSampler {
        Accessor = outlookAccessor
      };
      applicationSampler.TextualTextblockHiddenObjectsSampler = new WordAndOutlook_TextualTextblockHiddenObjectsSampler {
        Accessor = outlookAccessor
      };
      applicationSampler.TextualDocumentEditingPartsSampler = new WordAndOutlook_DocumentEditingPartTextSampler {
        Accessor = outlookAccessor
      };
      applicationSampler.TextualEntireDocumentTextSampler = new Outlook_MainDocumentEntireTextSampler {
        Accessor = outlookAccessor
      };
      applicationSampler.TextualApplicationTextInsertor = new WordAndOutlook_TextualApplicationTextInsertor {
        Accessor = outlookAccessor
      };
      applicationSampler.VisualDocumentPropertiesSampler = new WordAndOutlook_DocumentPropertiesSampler {
        Accessor = outlookAccessor
      };
      // The background sampler is built without an accessor, so it does not read the open item.
      applicationSampler.VisualDocumentBackrgoundSampler = new Outlook_DocumentBackgroundSampler();
      applicationSampler.VisualFontSampler = new WordAndOutlook_FontSampler {
        Accessor = outlookAccessor
      };
      applicationSampler.VisualApplicationNativeAttributesSampler = new NativeApi_UserMode_ApplicationUserInterfaceSampler();
      applicationSampler.Textual_RecentDocumentsText_Sampler = new Outlook_RecentDocumentsSampler {
          Accessor = outlookAccessor
      };

      // On version 14 the accessor is also switched to its 2010 mode, in addition to the caret
      // sampler and coordinate override.
      if (applicationInstance.Version.IsOffice2010Version())
      {
        applicationSampler.ShouldOverrideCoordinatesSystem = true;
        // Set before the caret sampler below is wired, so all samplers already see the 2010 mode
        // when the first round runs.
        outlookAccessor.IsInOutlook2010Mode = true;
        applicationSampler.VisualApplicationCaretPositionSampler = new Outlook_Outlook2010CaretPositionSampler {
          ApplicationAccessor = outlookAccessor
        };
      }
      else
      {
        applicationSampler.VisualApplicationCaretPositionSampler = new NativeApi_UserMode_ApplicationUserInterfaceSampler();
      }
      applicationSampler.ProgressToNextRound = roundAccessor.ProgessToNextRound;
      return applicationSampler;
    }
  }
}
