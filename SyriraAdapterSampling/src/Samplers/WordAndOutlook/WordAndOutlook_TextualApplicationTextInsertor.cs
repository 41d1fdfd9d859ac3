/*
 * Writes an auto-completion into the Word selection, and can remove a space typed just before a
 * delimiter. Textual_InsertTextIntoCurrentCaret can first reconcile the already-typed prefix
 * described by PrefixReplacementArgs. It then inserts the remaining text at the caret, moves the
 * caret past it, and adds a separating space when a letter or digit follows; it reports whether
 * the insertion now ends in a space. Textual_RemoveLastTypedSpaceCharacter deletes a space that
 * sits before the delimiter the caret follows. Both methods work only through
 * Accessor.WorkWithSelection inside SmartOfficeRunner.Run.
 */
using System;
using Microsoft.Office.Interop.Word;
using Syrira.Adapter.Sampling.Interfaces;
using Syrira.Model.TextAnalysis.Token.Analysis;
using Syrira.Infra.CommonExtensions;

namespace Syrira.Adapter.Sampling.Samplers.WordAndOutlook
{
    class WordAndOutlook_TextualApplicationTextInsertor : ITextual_ApplicationText_Insertor
    {
        internal IInteropSelectionAccessor Accessor { get; set; }
        public bool Textual_InsertTextIntoCurrentCaret(string text, PrefixReplacementArgs replacementArgs)
        {
            bool insertedSpace = false;
            SmartOfficeRunner.Run("WordAndOutlook_TextualApplicationTextInsertor|Textual_InsertTextIntoCurrentCaret", () =>
            {
                Accessor.WorkWithSelection((selection) =>
                {
                    if (replacementArgs != null)
                    {
                        // When the suggestion's first character differs from the typed one (typed
                        // "hel", suggestion "Hello"), the single document character at the prefix
                        // start is checked. If it still matches the typed character, it is
                        // replaced by the suggestion's first character.
                        if (text[0] != replacementArgs.StringToRemove[0])
                        {
                            selection.Start = replacementArgs.StartIndexToRemoveString;
                            selection.End = replacementArgs.StartIndexToRemoveString + 1;

                            selection.Range.SafeComRelease((Range r) =>
                            {
                                if (r.Text[0].ToString() == replacementArgs.StringToRemove[0].ToString())
                                {
                                    selection.Delete();
                                    selection.InsertAfter(text[0].ToString());
                                }
                            });
                        }
                        // The prefix minus its first character is selected. With
                        // StartIndexToRemoveString 10 and CharactersToRemove 3, that is offsets 11
                        // to 13.
                        int prefixStart = replacementArgs.StartIndexToRemoveString + 1;
                        int prefixLength = replacementArgs.CharactersToRemove - 1;
                        selection.Start = prefixStart;
                        selection.End = prefixStart + prefixLength;
                        selection.Range.SafeComRelease((Range prefixRange) =>
                        {
                            var actualNormalText = TokenAnalyzer.NormalizeOfficeText(prefixRange.Text);
                            var prefix2Replace = replacementArgs.StringToRemove.Substring(1);
                            // Only when the document still holds the expected remainder is it
                            // deleted and the suggestion's first character dropped, because that
                            // character is already in place. For example, "Hello " becomes "ello "
                            // after the "H" at 10.
                            if (actualNormalText == prefix2Replace)
                            {
                                text = text.Substring(1);
                                // An empty selection (a one-letter prefix) would delete the
                                // character after the caret.
                                if (prefixLength > 0)
                                {
                                    selection.Delete();
                                }
                            }
                        });
                        // A prefix left in place keeps its selection; collapse it back to the caret.
                        selection.Start = selection.End;
                    }

                    selection.InsertAfter(text); // auto-complete the suggestion
                    // InsertAfter grows the selection to cover the new text, for example 11..11
                    // becomes 11..16 for "ello ". Adding the length to Start collapses the
                    // selection at 16.
                    selection.Start += text.Length; // move the cursor to the end of the text we just wrote

                    bool lastInsertedCharIsSpace = text.EndsWith(" ");
                    if (lastInsertedCharIsSpace) insertedSpace = true;
                    if (!lastInsertedCharIsSpace)
                    {
                        // fix "tokenization"
                        selection.Range.SafeComRelease((Range textRange) =>
                        {
                            // Previous gives the character before the caret, and Next of that
                            // character is the one right after the caret.
                            textRange.Previous().SafeComRelease((Range prevChar) =>
                            {
                                prevChar.Next().SafeComRelease((Range nextChar) =>
                                {
                                    if (nextChar != null)
                                    {
                                        string letterAfterCaret = nextChar.Text;
                                        // Only a single letter or digit right after the insertion
                                        // gets a separating space. Inserting "Hello" before
                                        // "world" gives "Hello world", with the caret after the
                                        // space.
                                        if (letterAfterCaret.SafeLength() == 1 && Char.IsLetterOrDigit(letterAfterCaret[0]))
                                        {
                                            selection.InsertAfter(" ");
                                            selection.Start += 1;
                                            insertedSpace = true;
                                        }
                                    }
                                });
                            });
                        });
                    }
                });
            });
            // True if the inserted text ended with a space or one was added after it.
            return insertedSpace;
        }

        public void Textual_RemoveLastTypedSpaceCharacter()
        {
            SmartOfficeRunner.Run("WordAndOutlook_TextualApplicationTextInsertor|Textual_RemoveLastTypedSpaceCharacter", () =>
            {
                // this is a dirty hack to enable auto-completing a word just after a space pressed.
                Accessor.WorkWithSelection((selection) =>
                {
                    selection.Range.SafeComRelease((Range r) =>
                    {
                        r.Previous().SafeComRelease((Range prevChar) =>
                        {
                            if (prevChar != null && TokenAnalyzer.IsAutoSpaceDeletionFollowingDelimiter(prevChar.Text[0]))
                            {
                                // Two back from the caret is the character before the delimiter.
                                // In "word ." with the caret at 6, spaceStart is 4, the space, and
                                // deleting it leaves "word.".
                                int spaceStart = selection.Start - 2;
                                selection.Start = spaceStart;
                                selection.End = spaceStart + 1;
                                selection.Range.SafeComRelease((Range spaceRange) =>
                                {
                                    if (spaceRange.Text == " ")
                                        selection.Delete();
                                });
                                // The caret is put back after the delimiter as a collapsed
                                // selection, whether or not a space was deleted.
                                selection.Start = selection.End + 1;
                                selection.End = selection.Start;
                            }
                        });
                    });
                });
            });
        }
    }
}
