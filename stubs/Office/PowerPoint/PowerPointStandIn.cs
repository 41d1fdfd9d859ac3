// Stand-in for a running PowerPoint application (the PowerPoint object model behind
// Microsoft.Office.Interop.PowerPoint and the Office Core TextRange2): in-memory presentations of
// slides with text shapes and notes, one window per presentation, and a selection that is either a
// caret in a shape's text or a slide.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Office.Core;
using Microsoft.Office.Interop.PowerPoint;

namespace OfficeStandIn.PowerPoint
{
    public class PowerPointApplication : Application
    {
        private readonly List<PowerPointPresentation> mPresentations = new List<PowerPointPresentation>();

        public PowerPointApplication()
        {
            WindowState = PpWindowState.ppWindowNormal;
        }

        public PpWindowState WindowState { get; set; }

        public PowerPointPresentation ActivePresentation { get; private set; }

        /// <summary>
        /// Opens an empty presentation in its own window and makes it the active one.
        /// </summary>
        public PowerPointPresentation Open(string fullName)
        {
            ActivePresentation = new PowerPointPresentation(fullName);
            mPresentations.Add(ActivePresentation);
            return ActivePresentation;
        }

        public DocumentWindows Windows
        {
            get { return new PowerPointCount(mPresentations.Count); }
        }

        public Presentations Presentations
        {
            get { return new PowerPointCount(mPresentations.Count); }
        }

        public DocumentWindow ActiveWindow
        {
            get { return ActivePresentation == null ? null : ActivePresentation.Window; }
        }

        Presentation Application.ActivePresentation
        {
            get { return ActivePresentation; }
        }
    }

    public class PowerPointCount : DocumentWindows, Presentations
    {
        internal PowerPointCount(int count)
        {
            Count = count;
        }

        public int Count { get; private set; }
    }

    public class PowerPointPresentation : Presentation, Slides
    {
        private readonly List<PowerPointSlide> mSlides = new List<PowerPointSlide>();

        internal PowerPointPresentation(string fullName)
        {
            FullName = fullName;
            ReadOnly = MsoTriState.msoFalse;
            Window = new PowerPointWindow();
        }

        public string FullName { get; set; }

        public MsoTriState ReadOnly { get; set; }

        public PowerPointWindow Window { get; private set; }

        public PowerPointSlide AddSlide()
        {
            var slide = new PowerPointSlide(this);
            mSlides.Add(slide);
            return slide;
        }

        public Slides Slides
        {
            get { return this; }
        }

        public IEnumerator GetEnumerator()
        {
            return mSlides.GetEnumerator();
        }
    }

    public class PowerPointWindow : DocumentWindow, Pane, View
    {
        internal PowerPointWindow()
        {
            ViewType = PpViewType.ppViewNormal;
            Zoom = 100;
            Selection = new PowerPointSelection();
        }

        public PpViewType ViewType { get; set; }

        public int Zoom { get; set; }

        public PowerPointSelection Selection { get; private set; }

        public Pane ActivePane
        {
            get { return this; }
        }

        public View View
        {
            get { return this; }
        }

        Selection DocumentWindow.Selection
        {
            get { return Selection; }
        }
    }

    public class PowerPointSelection : Selection
    {
        public PowerPointSlide Slide { get; private set; }

        public PowerPointShape Shape { get; private set; }

        /// <summary>
        /// Characters before the caret in the shape's text, and how many are selected after it.
        /// </summary>
        public int Caret { get; set; }

        public int Length { get; set; }

        public void SelectText(PowerPointShape shape, int caret, int length = 0)
        {
            Slide = shape.Slide;
            Shape = shape;
            Caret = caret;
            Length = length;
        }

        public void SelectSlide(PowerPointSlide slide)
        {
            Slide = slide;
            Shape = null;
        }

        public void Clear()
        {
            Slide = null;
            Shape = null;
        }

        public PpSelectionType Type
        {
            get { return Shape != null ? PpSelectionType.ppSelectionText : Slide != null ? PpSelectionType.ppSelectionSlides : PpSelectionType.ppSelectionNone; }
        }

        public TextRange2 TextRange2
        {
            get
            {
                if (Shape == null)
                {
                    throw new InvalidOperationException("Nothing appropriate is currently selected.");
                }
                return new PowerPointTextRange(Shape, this);
            }
        }

        public SlideRange SlideRange
        {
            get { return new PowerPointSlideRange(Slide == null ? new PowerPointSlide[0] : new[] { Slide }); }
        }

        public ShapeRange ShapeRange
        {
            get { return new PowerPointShapeRange(Shape == null ? new PowerPointShape[0] : new[] { Shape }, null); }
        }
    }

    public class PowerPointSlide : Slide, Shapes
    {
        private readonly List<PowerPointShape> mShapes = new List<PowerPointShape>();

        internal PowerPointSlide(PowerPointPresentation presentation)
        {
            Presentation = presentation;
            BackgroundFill = new PowerPointFill { Transparency = 0, RGB = 0xFFFFFF };
        }

        public PowerPointPresentation Presentation { get; private set; }

        public PowerPointFill BackgroundFill { get; private set; }

        /// <summary>
        /// The text of the notes page placeholder; null for a slide without notes.
        /// </summary>
        public string Notes { get; set; }

        public PowerPointShape AddTextBox(string text)
        {
            var shape = new PowerPointShape(this, text);
            mShapes.Add(shape);
            return shape;
        }

        public Shapes Shapes
        {
            get { return this; }
        }

        public ShapeRange Background
        {
            get { return new PowerPointShapeRange(new PowerPointShape[0], BackgroundFill); }
        }

        public MsoTriState HasNotesPage
        {
            get { return Notes == null ? MsoTriState.msoFalse : MsoTriState.msoTrue; }
        }

        public SlideRange NotesPage
        {
            get
            {
                var page = new PowerPointShape(this, Notes ?? string.Empty) { Type = MsoShapeType.msoPlaceholder };
                return new PowerPointSlideRange(new PowerPointSlide[0], new[] { page });
            }
        }

        public IEnumerator GetEnumerator()
        {
            return mShapes.GetEnumerator();
        }
    }

    public class PowerPointSlideRange : SlideRange, Shapes
    {
        private readonly PowerPointSlide[] mSlides;
        private readonly PowerPointShape[] mShapes;

        internal PowerPointSlideRange(PowerPointSlide[] slides, PowerPointShape[] shapes = null)
        {
            mSlides = slides;
            mShapes = shapes ?? new PowerPointShape[0];
        }

        public int Count
        {
            get { return mSlides.Length; }
        }

        public Slide this[int Index]
        {
            get { return mSlides[Index - 1]; }
        }

        public Shapes Shapes
        {
            get { return this; }
        }

        public IEnumerator GetEnumerator()
        {
            return mShapes.GetEnumerator();
        }
    }

    public class PowerPointShapeRange : ShapeRange
    {
        private readonly PowerPointShape[] mShapes;
        private readonly PowerPointFill mFill;

        internal PowerPointShapeRange(PowerPointShape[] shapes, PowerPointFill fill)
        {
            mShapes = shapes;
            mFill = fill;
        }

        public int Count
        {
            get { return mShapes.Length; }
        }

        public Shape this[int Index]
        {
            get { return mShapes[Index - 1]; }
        }

        public FillFormat Fill
        {
            get { return mFill ?? mShapes[0].Fill; }
        }
    }

    public class PowerPointShape : Shape, TextFrame, TextFrame2, TextRange
    {
        private readonly StringBuilder mText;

        internal PowerPointShape(PowerPointSlide slide, string text)
        {
            Slide = slide;
            mText = new StringBuilder(text);
            Type = MsoShapeType.msoTextBox;
            HasTable = MsoTriState.msoFalse;
            Fill = new PowerPointFill { Transparency = 1, RGB = 0xFFFFFF };
            Font = new PowerPointFont();
            ParagraphFormat = new PowerPointParagraphFormat();
        }

        public PowerPointSlide Slide { get; private set; }

        /// <summary>
        /// The shape's text, paragraphs separated by "\r" as in PowerPoint.
        /// </summary>
        public string Text
        {
            get { return mText.ToString(); }
        }

        public int Length
        {
            get { return mText.Length; }
        }

        public MsoShapeType Type { get; set; }

        public MsoTriState HasTable { get; set; }

        public float Rotation { get; set; }

        /// <summary>
        /// No fill shows by default (fully transparent).
        /// </summary>
        public PowerPointFill Fill { get; private set; }

        public PowerPointFont Font { get; private set; }

        public PowerPointParagraphFormat ParagraphFormat { get; private set; }

        public TextFrame TextFrame
        {
            get { return this; }
        }

        public TextFrame2 TextFrame2
        {
            get { return this; }
        }

        public MsoTriState HasText
        {
            get { return mText.Length > 0 ? MsoTriState.msoTrue : MsoTriState.msoFalse; }
        }

        FillFormat Shape.Fill
        {
            get { return Fill; }
        }

        TextRange TextFrame.TextRange
        {
            get { return this; }
        }

        TextRange2 TextFrame2.TextRange
        {
            get { return new PowerPointTextRange(this, null); }
        }

        /// <summary>
        /// Inserts at a 0-based position; a caret in this shape at or after it moves along.
        /// </summary>
        internal void Insert(int position, string text)
        {
            mText.Insert(position, text);
            var selection = Slide.Presentation.Window.Selection;
            if (selection.Shape == this && selection.Caret >= position)
            {
                selection.Caret += text.Length;
            }
        }

        internal void Remove(int start, int length)
        {
            mText.Remove(start, length);
            var selection = Slide.Presentation.Window.Selection;
            if (selection.Shape == this && selection.Caret > start)
            {
                selection.Caret = Math.Max(start, selection.Caret - length);
            }
        }
    }

    /// <summary>
    /// Characters of a shape's text: the whole text, a fixed run, or the selection's run, which
    /// follows the caret.
    /// </summary>
    public class PowerPointTextRange : TextRange2
    {
        private readonly PowerPointShape mShape;
        private readonly PowerPointSelection mSelection;
        private readonly bool mWhole;
        private int mStart;
        private int mLength;

        internal PowerPointTextRange(PowerPointShape shape, PowerPointSelection selection)
        {
            mShape = shape;
            mSelection = selection;
            mWhole = selection == null;
        }

        internal PowerPointTextRange(PowerPointShape shape, int start, int length)
        {
            mShape = shape;
            mStart = Math.Max(0, Math.Min(start, shape.Length));
            mLength = Math.Max(0, Math.Min(length, shape.Length - mStart));
        }

        private int Start0
        {
            get { return mSelection != null ? mSelection.Caret : mWhole ? 0 : mStart; }
        }

        private int Length0
        {
            get { return mSelection != null ? mSelection.Length : mWhole ? mShape.Length : mLength; }
        }

        public string Text
        {
            get { return mShape.Text.Substring(Start0, Length0); }
        }

        public int Start
        {
            get { return Start0 + 1; }
        }

        public TextRange2 this[int Start, int Length]
        {
            get { return new PowerPointTextRange(mShape, Start0 + Start - 1, Length); }
        }

        /// <summary>
        /// Inserts after the run and returns the new text; inserting after the selection's run
        /// leaves the caret after the new text, as typing does.
        /// </summary>
        public TextRange2 InsertAfter(string NewText)
        {
            int position = Start0 + Length0;
            mShape.Insert(position, NewText);
            if (mSelection != null)
            {
                mSelection.Caret = position + NewText.Length;
                mSelection.Length = 0;
            }
            return new PowerPointTextRange(mShape, position, NewText.Length);
        }

        public void Delete()
        {
            mShape.Remove(Start0, Length0);
            mLength = 0;
            if (mSelection != null)
            {
                mSelection.Length = 0;
            }
        }

        public void Select()
        {
            mShape.Slide.Presentation.Window.Selection.SelectText(mShape, Start0, Length0);
        }

        public Font2 Font
        {
            get { return mShape.Font; }
        }

        public ParagraphFormat2 ParagraphFormat
        {
            get { return mShape.ParagraphFormat; }
        }
    }

    public class PowerPointFill : Microsoft.Office.Interop.PowerPoint.FillFormat, ColorFormat
    {
        /// <summary>
        /// Shown and solid unless set otherwise.
        /// </summary>
        public MsoTriState Visible { get; set; } = MsoTriState.msoTrue;

        public MsoFillType Type { get; set; } = MsoFillType.msoFillSolid;

        /// <summary>
        /// 0 is opaque, 1 fully transparent.
        /// </summary>
        public float Transparency { get; set; }

        public int RGB { get; set; }

        public ColorFormat ForeColor
        {
            get { return this; }
        }
    }

    public class PowerPointFont : Font2
    {
        public PowerPointFont()
        {
            Name = "Calibri";
            NameComplexScript = "Arial";
            Size = 18;
            Italic = MsoTriState.msoFalse;
        }

        public MsoTriState Italic { get; set; }

        public float Size { get; set; }

        public string Name { get; set; }

        public string NameComplexScript { get; set; }
    }

    public class PowerPointParagraphFormat : ParagraphFormat2
    {
        public PowerPointParagraphFormat()
        {
            Alignment = MsoParagraphAlignment.msoAlignLeft;
            TextDirection = MsoTextDirection.msoTextDirectionLeftToRight;
        }

        public MsoParagraphAlignment Alignment { get; set; }

        public MsoTextDirection TextDirection { get; set; }
    }
}
