// Stand-in for Microsoft.Office.Interop.PowerPoint (the PowerPoint object model's interop
// assembly): only the types and members part 001 calls. Enum values are those of the PowerPoint
// object model; ppWindowNormal is the stand-in's default.
using System.Collections;
using Microsoft.Office.Core;

namespace Microsoft.Office.Interop.PowerPoint
{
    public interface Application
    {
        DocumentWindows Windows { get; }

        DocumentWindow ActiveWindow { get; }

        PpWindowState WindowState { get; }

        Presentations Presentations { get; }

        Presentation ActivePresentation { get; }
    }

    public interface DocumentWindows
    {
        int Count { get; }
    }

    public interface DocumentWindow
    {
        Pane ActivePane { get; }

        Selection Selection { get; }

        View View { get; }
    }

    public interface Pane
    {
        PpViewType ViewType { get; }
    }

    public interface View
    {
        int Zoom { get; }
    }

    public interface Selection
    {
        PpSelectionType Type { get; }

        TextRange2 TextRange2 { get; }

        SlideRange SlideRange { get; }

        ShapeRange ShapeRange { get; }
    }

    public interface SlideRange
    {
        int Count { get; }

        /// <summary>
        /// 1-based.
        /// </summary>
        Slide this[int Index] { get; }

        Shapes Shapes { get; }
    }

    public interface ShapeRange
    {
        int Count { get; }

        /// <summary>
        /// 1-based.
        /// </summary>
        Shape this[int Index] { get; }

        FillFormat Fill { get; }
    }

    public interface Presentations
    {
        int Count { get; }
    }

    public interface Presentation
    {
        MsoTriState ReadOnly { get; }

        string FullName { get; }

        Slides Slides { get; }
    }

    public interface Slides : IEnumerable
    {
    }

    public interface Slide
    {
        ShapeRange Background { get; }

        Shapes Shapes { get; }

        MsoTriState HasNotesPage { get; }

        SlideRange NotesPage { get; }
    }

    public interface Shapes : IEnumerable
    {
    }

    public interface Shape
    {
        TextFrame TextFrame { get; }

        TextFrame2 TextFrame2 { get; }

        FillFormat Fill { get; }

        MsoTriState HasTable { get; }

        float Rotation { get; }

        MsoShapeType Type { get; }
    }

    public interface TextFrame
    {
        MsoTriState HasText { get; }

        TextRange TextRange { get; }
    }

    public interface TextRange
    {
        string Text { get; }

        int Length { get; }
    }

    public interface TextFrame2
    {
        TextRange2 TextRange { get; }
    }

    public interface FillFormat
    {
        MsoTriState Visible { get; }

        MsoFillType Type { get; }

        float Transparency { get; }

        ColorFormat ForeColor { get; }
    }

    public interface ColorFormat
    {
        int RGB { get; }
    }

    public enum PpSelectionType
    {
        ppSelectionNone = 0,
        ppSelectionSlides = 1,
        ppSelectionText = 3
    }

    public enum PpViewType
    {
        ppViewSlide = 1,
        ppViewNormal = 9
    }

    public enum PpWindowState
    {
        ppWindowNormal = 1,
        ppWindowMinimized = 3
    }
}
