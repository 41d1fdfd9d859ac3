// Stand-in for the Microsoft.Office.Core types of office.dll that part 001 calls and does not
// declare itself (Font2 and the Mso enums are 001's own, linked in): only the members 001 calls.

namespace Microsoft.Office.Core
{
    /// <summary>
    /// Base interface of Office Core objects; 001 uses no member of it.
    /// </summary>
    public interface _IMsoDispObj
    {
    }

    /// <summary>
    /// A run of text in a shape. Character positions are 1-based.
    /// </summary>
    public interface TextRange2
    {
        string Text { get; }

        int Start { get; }

        /// <summary>
        /// Characters(Start, Length) of the object model.
        /// </summary>
        TextRange2 this[int Start, int Length] { get; }

        TextRange2 InsertAfter(string NewText);

        void Delete();

        void Select();

        Font2 Font { get; }

        ParagraphFormat2 ParagraphFormat { get; }
    }

    public enum MsoFillType
    {
        msoFillSolid = 1
    }

    public interface ParagraphFormat2
    {
        MsoParagraphAlignment Alignment { get; }

        MsoTextDirection TextDirection { get; }
    }
}
