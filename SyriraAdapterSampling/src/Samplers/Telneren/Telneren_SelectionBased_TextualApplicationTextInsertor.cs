/*
 * Inserts suggested text into the Telneren RichTextBox at the caret, either appending it or
 * replacing a misspelled stretch of the current paragraph. It also removes a space typed just
 * before punctuation. Each public operation runs inside SmartOfficeRunner.Run and
 * CrossThreadExecute on the document, and the private helpers are called only from there.
 * RichTextBoxInjectionExtensions maps plain-text indices to TextPointer ranges, tests
 * single-character ranges, adds a trailing space when needed and moves the caret.
 */
using System;
using System.Linq;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using Syrira.Model.TextAnalysis.Token.Analysis;

namespace Syrira.Adapter.Sampling.Samplers.Telneren
{
    internal class Telneren_SelectionBased_TextualApplicationTextInsertor : ITextual_ApplicationText_Insertor
    {
        public TelnerenAccessor Accessor { get; set; }

        public bool Textual_InsertTextIntoCurrentCaret(string textToInject, PrefixReplacementArgs replacementArgs)
        {
            SmartOfficeRunner.Run(
                "Telneren_SelectionBased_TextualApplicationTextInsertor|Textual_InsertTextIntoCurrentCaret",
                () => Accessor.Document.CrossThreadExecute(
                    () =>
                    {
                        // The lambda reassigns the captured textToInject. Once the delegate has
                        // run, the return statement therefore reads the text actually inserted,
                        // including any added space. If no replacement was made it reads null,
                        // which reports false.
                        if (replacementArgs != null)
                        {
                            textToInject = ReplaceMisspelledTextWithInjectionText(textToInject, replacementArgs);
                        }
                        else
                        {
                            textToInject = PerformStandardFollowupInjection(textToInject);
                        }
                    }
                ));

            return RichTextBoxInjectionExtensions.InjectedTextEndsWithSpace(textToInject);
        }

        private string PerformStandardFollowupInjection(string textToInject)
        {           
            //NOTE: manually adding a space to the injected text, since the space detection in at the native layer does not
            //work if a TextBlock/RichText control is focused.                
            textToInject = Accessor.Document.IncludeSpaceInInjectedTextIfNeeded(textToInject);                        
            // Inserts at the nearest insertion position after the caret, then moves the caret past
            // all of the injected text. Injecting "hello" before "world" becomes "hello ", and the
            // caret advances 6.
            Accessor.Document.CaretPosition.GetInsertionPosition(LogicalDirection.Forward).InsertTextInRun(textToInject);
            Accessor.Document.AdvanceCaretPosition(textToInject.Length);
            return textToInject;
        }

        /// <summary>
        /// Returns the inserted text, or null when the paragraph is empty or the expected
        /// misspelling is not found. StartIndexToRemoveString plus CharactersToRemove must lie
        /// within the paragraph text, or Substring throws.
        /// </summary>
        private string ReplaceMisspelledTextWithInjectionText(string textToInject, PrefixReplacementArgs replacementArgs)
        {
            TextRange currentParagraph = Accessor.Document.GetCurrentParagraph();
            if (currentParagraph == null || currentParagraph.Text.IsNullOrEmpty())
            {
                return null;
            }
            // The plain text is checked first: with paragraph "teh cat", start 0, 3 characters and
            // "teh", the slice matches. DetectSubstringRange then finds the matching TextPointer
            // range, and that range is overwritten.
            if (currentParagraph.Text.Substring(replacementArgs.StartIndexToRemoveString, replacementArgs.CharactersToRemove) == replacementArgs.StringToRemove)
            {
                int detectedIndex;
                var range = currentParagraph.DetectSubstringRange(replacementArgs.StartIndexToRemoveString, 
                                                                  replacementArgs.CharactersToRemove,
                                                                  replacementArgs.StringToRemove,
                                                                  out detectedIndex);
                // A negative index means no start position down to 0 produced the expected text,
                // so the document is left unchanged.
                if (detectedIndex < 0)
                {
                    return null;
                }
                textToInject = Accessor.Document.IncludeSpaceInInjectedTextIfNeeded(textToInject);
                range.ReplaceTextInTextRange(textToInject);
                Accessor.Document.AdvanceCaretPosition(textToInject.Length);
                return textToInject;
            }

            return null;
        }

        public void Textual_RemoveLastTypedSpaceCharacter()
        {
            SmartOfficeRunner.Run("Telneren_SelectionBased_TextualApplicationTextInsertor|Textual_RemoveLastTypedSpaceCharacter",
                () => Accessor.Document.CrossThreadExecute(
                    () =>
                    {
                        //first check if there is space between the last punctuation char and the caret:
                        //  1. characters: [caret-1] = punctuation
                        TextRange punctuationCharacterRange = new TextRange(Accessor.Document.CaretPosition.GetPositionAtOffset(-1),
                                                                            Accessor.Document.CaretPosition.GetPositionAtOffset(0));                        
                        // The symbol just before the caret must be one punctuation character
                        // accepted by TokenAnalyzer. If it is an element edge instead, the range
                        // text is empty and nothing is removed.
                        if (!punctuationCharacterRange.IsPunctuationRange())
                        {
                            return;
                        }
                        TextRange spaceCharacterRange = new TextRange(Accessor.Document.CaretPosition.GetPositionAtOffset(-2),
                                                                      Accessor.Document.CaretPosition.GetPositionAtOffset(-1));
                        // Only a single space directly before that punctuation is deleted, so
                        // "word ," with the caret after the comma becomes "word,".
                        if (spaceCharacterRange.IsSpaceOnlyRange())
                        {
                            spaceCharacterRange.ReplaceTextInTextRange(string.Empty);
                        }
                    }));
        }
    }

    public static class RichTextBoxInjectionExtensions
    {
        public static string IncludeSpaceInInjectedTextIfNeeded(this RichTextBox richTextBox, string textToInject)
        {
            // One space is added only when the character right after the caret is a letter or
            // digit and the text does not already end in a space. "hello" before "world" becomes
            // "hello ", but before " world" or at the paragraph end it stays as it is.
            if (new TextRange(richTextBox.CaretPosition.GetPositionAtOffset(0), richTextBox.CaretPosition.GetPositionAtOffset(1)).IsLetterOrDigitRange() &&
                !textToInject.InjectedTextEndsWithSpace())
            {
                textToInject += " ";
            }

            return textToInject;
        }

        /// <summary>
        /// Null, empty or multi-character ranges give false; a single character is judged by
        /// TokenAnalyzer, and IsSpaceOnlyRange below follows the same rule.
        /// </summary>
        public static bool IsPunctuationRange(this TextRange range)
        {
            if (range == null || range.Text.IsNullOrEmpty())
            {
                return false;
            }
            if (range.Text.Length != 1)
            {
                return false;
            }
            return TokenAnalyzer.IsAutoSpaceDeletionFollowingDelimiter(range.Text[0]);
        }

        public static bool IsSpaceOnlyRange(this TextRange range)
        {
            if (range == null || range.Text.IsNullOrEmpty())
            {
                return false;
            }
            if (range.Text.Length != 1)
            {
                return false;
            }
            return TokenAnalyzer.IsSpaceBetweenWords(range.Text[0]);
        }

        public static TextRange GetCurrentParagraph(this RichTextBox richTextBox)
        {
            // Spans the content of the paragraph containing the caret; the caret must be inside a
            // Paragraph, because CaretPosition.Paragraph is dereferenced directly.
            return new TextRange(richTextBox.CaretPosition.Paragraph.ContentStart, richTextBox.CaretPosition.Paragraph.ContentEnd);
        }

        public static TextRange FetchSubstringRange(this TextRange paragraphRange, int startIdx, int length)
        {
            var startPosition = paragraphRange.Start.GetPositionAtOffset(startIdx, LogicalDirection.Forward);
            var endPosition = paragraphRange.Start.GetPositionAtOffset(startIdx + length, LogicalDirection.Backward);
            return new TextRange(startPosition, endPosition);
        }

        /// <summary>
        /// Both offsets are shifted by the number of CR and LF characters in the text up to the
        /// substring's end, and the range is then compared with textToValidate. On a mismatch it
        /// retries with startIdx one lower, recounting newlines. It stops at a match (detectedIndex
        /// is that start) or after startIdx 0 fails (detectedIndex is -1 and the last range is
        /// returned). A null textToValidate accepts the first range.
        /// </summary>
        public static TextRange DetectSubstringRange(this TextRange paragraphRange, int startIdx, int length, string textToValidate, out int detectedIndex)
        {
            // For text ab, CR, LF, teh with startIdx 4 and length 3, the first 7 characters hold
            // two newline characters, so the range spans offsets 6 to 9.
            int numberOfCharactersToIgnore = CountHiddenNewlineCharacterToAdd(paragraphRange, startIdx + length);
            var startPosition = paragraphRange.Start.GetPositionAtOffset(startIdx + numberOfCharactersToIgnore, LogicalDirection.Forward);
            var endPosition = paragraphRange.Start.GetPositionAtOffset(startIdx + length + numberOfCharactersToIgnore, LogicalDirection.Backward);
            var foundRange = new TextRange(startPosition, endPosition);
            if (textToValidate == null || foundRange.Text == textToValidate)
            {
                detectedIndex = startIdx;
                return foundRange;
            }
            if (startIdx > 0)
            {
                return DetectSubstringRange(paragraphRange, startIdx - 1, length, textToValidate, out detectedIndex);
            }
            detectedIndex = -1;
            return foundRange;
        }

        private static int CountHiddenNewlineCharacterToAdd(TextRange paragraphRange, int limitSubstring)
        {
            return new TextRange(paragraphRange.Start, paragraphRange.End).Text.SafeSubstring(0, limitSubstring).Count(c => c == '\r' || c == '\n');
        }

        /// <summary>
        /// Does nothing for a null or empty range, so it can only replace existing text, never
        /// insert into an empty span.
        /// </summary>
        public static void ReplaceTextInTextRange(this TextRange range, string text)
        {
            if (range == null || range.Text.IsNullOrEmpty())
            {
                return;
            }
            range.Text = text;
        }

        public static void AdvanceCaretPosition(this RichTextBox rtb, int characters)
        {
            rtb.CaretPosition = rtb.CaretPosition.GetPositionAtOffset(characters);
        }

        public static bool IsLetterOrDigitRange(this TextRange range)
        {
            if (range == null || range.Text.IsNullOrEmpty() || range.Text.Length != 1)
            {
                return false;
            }
            if (char.IsLetterOrDigit(range.Text[0]))
            {
                return true;
            }
            return false;
        }

        public static bool InjectedTextEndsWithSpace(this string injectedText)
        {
            if (injectedText.IsNullOrEmpty())
            {
                return false;
            }
            if (TokenAnalyzer.IsSpaceBetweenWords(injectedText[injectedText.Length - 1]))
            {
                return true;
            }
            return false;
        }

        /// <summary>
        /// Drops the last character whatever it is, so callers must first confirm it is a space,
        /// for example with InjectedTextEndsWithSpace; null or empty input is returned as is.
        /// </summary>
        public static string RemoveSpaceFromInjectText(this string injectText)
        {
            if (injectText.IsNullOrEmpty())
            {
                return injectText;
            }
            return injectText.Substring(0, injectText.Length - 1);
        }
    }
}
