using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

using Syrira.Infra.CommonExtensions;
using Syrira.Model.TextAnalysis.Token.Analysis;
using Syrira.Adapter.Sampling.Interfaces;

using TextFrame2 = Microsoft.Office.Interop.PowerPoint.TextFrame2;

namespace Syrira.Adapter.Sampling.Samplers.Powerpoint
{

    /// <summary>
    /// Inserts predicted text at the PowerPoint caret, optionally replacing a typed prefix first,
    /// and removes an automatically added space afterwards.
    /// </summary>
    internal class Powerpoint_ApplicationText_Insertor : ITextual_ApplicationText_Insertor
    {
        public PowerpointAccessor Accessor { get; set; }

   

        /// <summary>
        /// Returns true when the inserted text ends with a space or when a space was added before a
        /// following letter or digit, so the caller knows a space may need removing later.
        /// </summary>
        public bool Textual_InsertTextIntoCurrentCaret(string text, PrefixReplacementArgs replacementArgs)
        {
            bool addedSpace = false;
            SmartOfficeRunner.Run("Powerpoint_ApplicationText_Insertor|Textual_InsertTextIntoCurrentCaret", () =>
            {
                if (Accessor.HasActiveWindow())
                {
                    if (replacementArgs != null)
                    {
                        Accessor.WorkWithCurrentShape(shape => shape.TextFrame2.SafeComRelease(frame => frame.TextRange.SafeComRelease(range =>
                        {
                            //This means replacement with accent, so we want to change the char while it is off-screen, because certain fonts will cause the caret to move and it would be perceived -
                            //by the user as a flicker
                            if (text[0] != replacementArgs.StringToRemove[0])
                            {
                                // PowerPoint character indexes are 1-based, so this is the single
                                // character at the start index of the prefix.
                                range[replacementArgs.StartIndexToRemoveString, 1].SafeComRelease(firstCharacter =>
                                {

                                    //The only scenario that we support prefix deletion using \ at startIndexToRemove is \ character followed by another \ character that we handle here.                                
                                    if (firstCharacter.Text[0] == replacementArgs.StringToRemove[0])
                                    {
                                        firstCharacter.Delete();
                                        // The first character is swapped on its own, before the
                                        // rest of the prefix is removed, so the two edits happen
                                        // separately.
                                        firstCharacter.InsertAfter(text[0].ToString());
                                    }
                                });
                            }

                            // Covers the prefix after its first character: with start 5 and 4
                            // characters to remove, this takes characters 6 to 8.
                            range[replacementArgs.StartIndexToRemoveString + 1, replacementArgs.CharactersToRemove - 1].SafeComRelease(prefixRange =>
                            {
                                //Compare normalized form because if result is american decimal point "." then selection will not equal range for some reason.
                                if (prefixRange.Text.NormalizeOfficeText() == replacementArgs.StringToRemove.Substring(1))
                                {
                                    // The prefix is only deleted when the shape text still matches
                                    // it, so edits made meanwhile are left alone.
                                    prefixRange.Delete();

                                    //Substring the text so that only the characters that replaced the original prefix are inserted                                    
                                    text = text.Substring(1);
                                }
                            });
                        })));
                    }
                    // When no replacement happened, the full text is inserted as given.
                    Accessor.WorkWithTextRange(range => range.InsertAfter(text));

                    // Text that already ends in a space needs no separator, so the caret is left
                    // where the insertion put it.
                    if (text.EndsWith(" "))
                    {
                        addedSpace = true;
                        return;
                    }

                    string entireShapeText = "";

                    Accessor.WorkWithCurrentShape(shape => shape.TextFrame2.SafeComRelease(frame => frame.TextRange.SafeComRelease(range =>
                    {
                        entireShapeText = range.Text;
                    })));

                    int rangeStart = -1;

                    Accessor.WorkWithTextRange(range =>
                    {
                        rangeStart = range.Start;
                        // The character right after the inserted text is checked; Start is
                        // 1-based, so the 0-based index is rangeStart - 1.
                        string rightSubstr = entireShapeText.SafeSubstring(rangeStart - 1);
                        if (rightSubstr.WithStringContent() && char.IsLetterOrDigit(rightSubstr[0]))
                        {
                            addedSpace = true;
                            range.InsertAfter(" ");
                            // Moves the caret past the added space so typing continues after it.
                            rangeStart++;
                        }
                    });

                    // rangeStart stays -1 if the text range could not be read, and then the
                    // selection is left untouched.
                    if (rangeStart > 0)
                    {
                        Accessor.WorkWithCurrentShape(shape => shape.TextFrame2.SafeComRelease(frame => frame.TextRange.SafeComRelease(range =>
                        {
                            range[rangeStart, 0].Select();
                        })), true);
                    }
                }
            });

            return addedSpace;
        }

        /// <summary>
        /// Removes a space just before the caret, but only when a delimiter such as a bracket was
        /// inserted after it.
        /// </summary>
        public void Textual_RemoveLastTypedSpaceCharacter()
        {       
            SmartOfficeRunner.Run("Powerpoint_ApplicationText_Insertor|Textual_RemoveLastTypedSpaceCharacter", () =>
            {       
                if (Accessor.HasActiveWindow())
                {
                    int start = 0;
                    Accessor.WorkWithTextRange(range => start = range.Start);

                    //Notice, there is an edge case, in which the documents encoding causes the bracket characters to be added after the last typed space.
                    //This could also probably happen with other delimiter chars, so we need to delete them too.
                    Accessor.WorkWithCurrentShape( shape => shape.TextFrame2.SafeComRelease(frame => frame.TextRange.SafeComRelease(range =>
                    {
                        // Start is 1-based, so start - 1 is the character just before the caret
                        // and start - 2 is the one before that.
                        range[start - 1, 1].SafeComRelease(prevChar =>
                        {
                            if (TokenAnalyzer.IsAutoSpaceDeletionFollowingDelimiter(prevChar.Text[0]))
                            {
                                range[start - 2, 1].SafeComRelease(spaceRange =>
                                {
                                    if (spaceRange.Text[0] == ' ')
                                        spaceRange.Delete();
                                });
                            }
                        });
                    })));
                }
            });
        }
    }
}
