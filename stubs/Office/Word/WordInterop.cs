// Stand-in for Microsoft.Office.Interop.Word (the Word object model's interop assembly): only the
// types and members part 001 calls. Enum values are those of the Word object model.
using System.Collections;

namespace Microsoft.Office.Interop.Word
{
    public interface Application
    {
        Selection Selection { get; }

        string Version { get; }

        Document ActiveDocument { get; }

        Window ActiveWindow { get; }

        RecentFiles RecentFiles { get; }
    }

    public interface Selection
    {
        /// <summary>
        /// Information[WdInformation] of the object model, a named indexed property.
        /// </summary>
        SelectionInformation Information { get; }

        HeaderFooter HeaderFooter { get; }

        ShapeRange ShapeRange { get; }

        ParagraphFormat ParagraphFormat { get; }

        Font Font { get; }

        int Start { get; set; }

        int End { get; set; }

        Range Range { get; }

        void Delete();

        void InsertAfter(string Text);

        Sentences Sentences { get; }

        Application Application { get; }

        Document Document { get; }
    }

    /// <summary>
    /// Carries the indexer of Selection.Information.
    /// </summary>
    public interface SelectionInformation
    {
        object this[WdInformation Type] { get; }
    }

    public interface Document
    {
        StoryRanges StoryRanges { get; }

        string FullName { get; }

        bool ReadOnly { get; }

        Shape Background { get; }

        bool Saved { get; set; }

        bool TrackRevisions { get; }

        Windows Windows { get; }

        Window ActiveWindow { get; }

        Application Application { get; }
    }

    public interface Range
    {
        WdStoryType StoryType { get; }

        string Text { get; }

        int Start { get; }

        /// <summary>
        /// The unit before the range; one character unless told otherwise. Null at the start.
        /// </summary>
        Range Previous(object Unit = null, object Count = null);

        /// <summary>
        /// The unit after the range; one character unless told otherwise. Null at the end.
        /// </summary>
        Range Next(object Unit = null, object Count = null);

        Sentences Sentences { get; }

        Comments Comments { get; }

        Hyperlinks Hyperlinks { get; }

        Bookmarks Bookmarks { get; }

        InlineShapes InlineShapes { get; }
    }

    public interface StoryRanges : IEnumerable
    {
    }

    public interface Sentences
    {
        /// <summary>
        /// 1-based.
        /// </summary>
        Range this[int Index] { get; }
    }

    public interface HeaderFooter
    {
        bool IsHeader { get; }
    }

    public interface ShapeRange
    {
        int Count { get; }
    }

    public interface ParagraphFormat
    {
        WdParagraphAlignment Alignment { get; }
    }

    public interface Font
    {
        string Name { get; }

        float Size { get; }

        int Italic { get; }
    }

    public interface Comments
    {
        int Count { get; }
    }

    public interface Hyperlinks
    {
        int Count { get; }
    }

    public interface Bookmarks
    {
        int Count { get; }
    }

    public interface InlineShapes
    {
        int Count { get; }
    }

    public interface Shape
    {
        FillFormat Fill { get; }
    }

    public interface FillFormat
    {
        ColorFormat ForeColor { get; }
    }

    public interface ColorFormat
    {
        int RGB { get; }
    }

    public interface Window
    {
        /// <summary>
        /// Screen coordinates of the given range.
        /// </summary>
        void GetPoint(out int ScreenPixelsLeft, out int ScreenPixelsTop, out int ScreenPixelsWidth, out int ScreenPixelsHeight, object obj);
    }

    public interface Windows
    {
    }

    public interface RecentFiles : IEnumerable
    {
    }

    public interface RecentFile
    {
        string Path { get; }

        string Name { get; }
    }

    public enum WdInformation
    {
        wdFrameIsSelected = 11,
        wdWithInTable = 12,
        wdZoomPercentage = 19,
        wdInFootnoteEndnotePane = 25,
        wdInCommentPane = 26,
        wdInHeaderFooter = 28,
        wdInMasterDocument = 34,
        wdInFootnote = 35
    }

    public enum WdStoryType
    {
        wdMainTextStory = 1
    }

    public enum WdParagraphAlignment
    {
        wdAlignParagraphLeft = 0,
        wdAlignParagraphCenter = 1,
        wdAlignParagraphRight = 2,
        wdAlignParagraphJustify = 3,
        wdAlignParagraphDistribute = 4,
        wdAlignParagraphJustifyLow = 8
    }

    public enum WdColor
    {
        wdColorAutomatic = -16777216
    }
}
