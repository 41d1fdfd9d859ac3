using System;
using System.Windows.Documents;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;

namespace Syrira.Adapter.Sampling.Samplers.Telneren
{
  /// <summary>
  /// Supplies paragraph text for the rich-text editor. Only the caret's own paragraph is read, so
  /// neighbouring blocks are always reported as absent.
  /// </summary>
  internal class Telneren_SelectionBased_TextualTextblockSampler : ITextual_Textblock_Sampler
  {
    public TelnerenAccessor Accessor;
    /// <summary>
    /// Holds the text for one sampling round, so repeated calls in the same round do not read the
    /// editor again.
    /// </summary>
    public CachedParameter<string> CurrentTextblockText = new CachedParameter<string>();

  #region ITextual_Textblock_Sampler Members

    /// <summary>
    /// There is no previous block here: the text is always empty, and its index at 21..26 is -1 to
    /// match.
    /// </summary>
    public string Textual_Previous_Textblock_Text()
    {
      return string.Empty;
    }

    public int Textual_Previous_Textblock_Index()
    {
      return -1;
    }

    /// <summary>
    /// Returns the caret paragraph's text, read at most once per round; later calls in that round
    /// return the cached value.
    /// </summary>
    public string Textual_Current_Textblock_Text()
    {
      if (CurrentTextblockText.ShouldEvaluate(Accessor.Round))
      {
        // The editor belongs to its UI thread, so the read goes through CrossThreadExecute.
        // SmartOfficeRunner.Run wraps the call under a name made from the class and method, so
        // failures can be traced to this sampler.
        SmartOfficeRunner.Run(GetType().Name + "|Textual_Current_Textblock_Text", () =>
                                                                               Accessor.Document.CrossThreadExecute(
                                                                                   () =>
                                                                                       {
                                                                                         // The caret may sit outside any paragraph, for
                                                                                         // example in a table cell boundary or an empty
                                                                                         // document. That case is stored as an empty string
                                                                                         // rather than left unset.
                                                                                         if (Accessor.Document.CaretPosition.Paragraph != null)
                                                                                           {
                                                                                             // Takes the paragraph from ContentStart to
                                                                                             // ContentEnd, so the text covers only this paragraph
                                                                                             // and not the whole document.
                                                                                             var paragraphText =
                                                                                                 new TextRange(
                                                                                                 Accessor.Document
                                                                                                         .CaretPosition
                                                                                                         .Paragraph
                                                                                                         .ContentStart,
                                                                                                 Accessor.Document
                                                                                                         .CaretPosition
                                                                                                         .Paragraph
                                                                                                         .ContentEnd)
                                                                                                     .Text;
                                                                                             // TextRange.Text ends a paragraph with a line break.
                                                                                             // Trimming it means "abc\r\n" is stored as "abc", so
                                                                                             // the caret offset is not thrown off by a trailing
                                                                                             // newline.
                                                                                             CurrentTextblockText.SetValue
                                                                                                 (paragraphText.TrimEnd(
                                                                                                     '\r', '\n'),
                                                                                                  Accessor.Round);
                                                                                           }
                                                                                         else
                                                                                           {
                                                                                             // Storing "" also marks this round as evaluated, so
                                                                                             // a missing paragraph is not read again within the
                                                                                             // round.
                                                                                             CurrentTextblockText.
                                                                                                 SetValue("",
                                                                                                          Accessor.
                                                                                                              Round);
                                                                                           }
                                                                                       }));
      }
      // Returns the cached value. If the guarded read above threw before SetValue, this may be the
      // previous round's text.
      return CurrentTextblockText.Value;
    }

    /// <summary>
    /// The current block is always index 0, since it is the only block exposed.
    /// </summary>
    public int Textual_Current_Textblock_Index()
    {
      return 0;
    }

    /// <summary>
    /// There is no next block: the text is empty and its index at 79 is -1.
    /// </summary>
    public string Textual_Next_Textblock_Text()
    {
      return string.Empty;
    }

    public int Textual_Next_Textblock_Index()
    {
      return -1;
    }

  #endregion
  }
}
