/*
 * Fulfils the insert-and-remove-space contract by editing text measured from the first or last
 * inline of the caret's paragraph. Both edits run inside SmartOfficeRunner.Run and
 * CrossThreadExecute. If a replacement or space removal does not match, the thread running the
 * delegate sleeps 600 ms and tries once more, and the second result is not checked. The insert
 * call reports whether the text ends in an ASCII space.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Documents;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Infra.CommonExtensions;
using Syrira.Infra.PortableLibrary.GraphicsExtensions;
using Syrira.Model.TextAnalysis.Token.Analysis;

namespace Syrira.Adapter.Sampling.Samplers.Telneren
{
    internal class Telneren_SelectionBased_TextualApplicationTextInsertor_Old : ITextual_ApplicationText_Insertor
    {
        public TelnerenAccessor Accessor { get; set; }

        public bool Textual_InsertTextIntoCurrentCaret(string text, PrefixReplacementArgs replacementArgs)
        {
            SmartOfficeRunner.Run(
                "Telneren_SelectionBased_TextualApplicationTextInsertor|Textual_InsertTextIntoCurrentCaret",
                () => Accessor.Document.CrossThreadExecute(
                    () =>
                        {
                            if (replacementArgs != null)
                            {
                                if (!ReplaceText(text, replacementArgs))
                                {
                                    System.Threading.Thread.Sleep(600);
                                    ReplaceText(text, replacementArgs);                                    
                                    return;
                                }
                            }
                            else
                            {                                
                                // The anchor has backward gravity, so it stays before text
                                // inserted at its position; the caret is then placed text.Length
                                // symbols after it, just past the new text.
                                TextPointer AnchoredTextInRun = Accessor.Document.CaretPosition.GetPositionAtOffset(0, LogicalDirection.Backward);
                                AnchoredTextInRun.GetInsertionPosition(LogicalDirection.Forward).InsertTextInRun(text);
                                Accessor.Document.CaretPosition = AnchoredTextInRun.GetPositionAtOffset(text.Length, LogicalDirection.Forward);
                            }
                        }));

            // Only a trailing ' ' counts here, unlike the TokenAnalyzer space test used by
            // RichTextBoxInjectionExtensions.
            return text.EndsWith(" ");
        }

        public void Textual_RemoveLastTypedSpaceCharacter()
        {
            SmartOfficeRunner.Run("Telneren_SelectionBased_TextualApplicationTextInsertor|Textual_RemoveLastTypedSpaceCharacter",
                () => Accessor.Document.CrossThreadExecute(
                    () =>
                    {
                        if(!TryToRemoveRedundentSpace())
                        {
                            System.Threading.Thread.Sleep(600);
                            TryToRemoveRedundentSpace();
                        }                         
                    }));
        }

        /// <summary>
        /// Takes the text from one symbol past the last inline's content start up to the caret.
        /// When that text ends in a space followed by a TokenAnalyzer delimiter, the space is
        /// removed. For "ok ." (4 characters) the range becomes "ok.", and the caret moves to
        /// offset 4 from the content start, right after the punctuation.
        /// </summary>
        private bool TryToRemoveRedundentSpace()
        {
            var lastInline = Accessor.Document.CaretPosition.Paragraph.Inlines.LastInline;
            var EndOfWord = Accessor.Document.CaretPosition;
            TextRange CurrentWord = new TextRange(lastInline.ContentStart.GetPositionAtOffset(1, LogicalDirection.Forward), EndOfWord);

            string currentWord = CurrentWord.Text;
            // At least three characters are required, so the space and delimiter follow some
            // earlier text.
            if (!currentWord.IsNullOrEmpty() && currentWord.SafeLength() >= 3
                && currentWord[currentWord.Length-2] == ' '
                && TokenAnalyzer.IsAutoSpaceDeletionFollowingDelimiter(currentWord[currentWord.Length - 1]))
            {
                string completedWord = currentWord.Substring(0, currentWord.Length - 2) + currentWord[currentWord.Length - 1].ToString();
                CurrentWord.Text = completedWord;

                TextRange Beginning = new TextRange(lastInline.ContentStart.GetPositionAtOffset(1, LogicalDirection.Forward), lastInline.ContentStart.GetPositionAtOffset(currentWord.Length, LogicalDirection.Forward));
                Accessor.Document.CaretPosition = Beginning.End;

                return true;
            }
            return false;
        }

        /// <summary>
        /// Takes the text from StartIndexToRemoveString symbols past the first inline's content
        /// start up to the caret. If it ends with StringToRemove, those CharactersToRemove
        /// characters are cut and the new text appended. For range text "teh" at start 4, removing
        /// 3 characters "teh" and adding "the", the range becomes "the" and the caret moves to
        /// offset 4 + 3 = 7.
        /// </summary>
        private bool ReplaceText(string text, PrefixReplacementArgs replacementArgs)
        {
            var firstInlineStart = Accessor.Document.CaretPosition.Paragraph.Inlines.FirstInline.ContentStart;
            var EndOfWord = Accessor.Document.CaretPosition;
            TextRange CurrentWord = new TextRange(firstInlineStart.GetPositionAtOffset(replacementArgs.StartIndexToRemoveString , LogicalDirection.Forward), EndOfWord);
                        
            string currentWord = CurrentWord.Text;
            if (!currentWord.IsNullOrEmpty() && currentWord.SafeLength() >= 3
                && currentWord.SafeLastXLetters(replacementArgs.CharactersToRemove) == replacementArgs.StringToRemove)
            {
                string completedWord = currentWord.Substring(0, currentWord.Length - replacementArgs.CharactersToRemove);
                CurrentWord.Text = completedWord + text;
                Accessor.Document.CaretPosition = Accessor.Document.CaretPosition.Paragraph.Inlines.FirstInline.ContentStart.GetPositionAtOffset(replacementArgs.StartIndexToRemoveString + text.Length);
                return true; 
            }
            return false;
        }
    }
}
