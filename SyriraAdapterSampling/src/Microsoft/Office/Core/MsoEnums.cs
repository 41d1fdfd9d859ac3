using System.Runtime.InteropServices;
using System.Security.Permissions;

namespace Microsoft.Office.Core
{
  /// <summary>
  /// Local copy of the Office enum. TypeIdentifier lets it match the Office type library's
  /// MsoParagraphAlignment, so the numeric values must stay equal to the COM ones. Mixed is -2, and
  /// there is no zero member.
  /// </summary>
  [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoParagraphAlignment")]
  public enum MsoParagraphAlignment
  {
    /// <summary>
    /// msoAlignMixed	-2	Mixed alignment.
    /// </summary>
    msoAlignMixed = -2,

    /// <summary>
    /// msoAlignLeft	1	Paragraph is left-aligned.
    /// </summary>
    msoAlignLeft = 1,

    /// <summary>
    /// msoAlignCenter	2	Paragraph is center-aligned.
    /// </summary>
    msoAlignCenter = 2,

    /// <summary>
    /// msoAlignRight	3	Paragraph is right-aligned.
    /// </summary>
    msoAlignRight = 3,

    /// <summary>
    /// msoAlignJustify	4	Paragraph is justified.
    /// </summary>
    msoAlignJustify = 4,

    /// <summary>
    /// msoAlignDistribute	5	Paragraph is distributed, if supported by the language of the text.
    /// </summary>
    msoAlignDistribute = 5,

    /// <summary>
    /// msoAlignThaiDistribute	6	Paragraph is Thai-distributed.
    /// </summary>
    msoAlignThaiDistribute = 6,

    /// <summary>
    /// msoAlignJustifyLow	7	Paragraph justification is low.
    /// </summary>
    msoAlignJustifyLow = 7
  }

  /// <summary>
  /// Matched to the Office type by TypeIdentifier. The values are the COM values: -2 is mixed and 1
  /// to 26 are the shape kinds. Renumbering would misread shapes.
  /// </summary>
  [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoShapeType")]
  public enum MsoShapeType
  {
    /// <summary>
    /// msoShapeTypeMixed	-2	Mixed shape types.
    /// </summary>
    msoShapeTypeMixed = -2,

    /// <summary>
    /// msoAutoShape	1	AutoShape.
    /// </summary>
    msoAutoShape = 1,

    /// <summary>
    /// msoCallout	2	Callout.
    /// </summary>
    msoCallout = 2,

    /// <summary>
    /// msoChart	3	Chart.
    /// </summary>
    msoChart = 3,

    /// <summary>
    /// msoComment	4	Comment.
    /// </summary>
    msoComment = 4,

    /// <summary>
    /// msoFreeform	5	Freeform.
    /// </summary>
    msoFreeform = 5,

    /// <summary>
    /// msoGroup	6	Grouped shapes.
    /// </summary>
    msoGroup = 6,

    /// <summary>
    /// msoEmbeddedOLEObject	7	Embedded OLE object.
    /// </summary>
    msoEmbeddedOLEObject = 7,

    /// <summary>
    /// msoFormControl	8	Form Control.
    /// </summary>
    msoFormControl = 8,

    /// <summary>
    /// msoLine	9	Line.
    /// </summary>
    msoLine = 9,

    /// <summary>
    /// msoLinkedOLEObject	10	Linked OLE object.
    /// </summary>
    msoLinkedOLEObject = 10,

    /// <summary>
    /// msoLinkedPicture	11	Linked picture.
    /// </summary>
    msoLinkedPicture = 11,

    /// <summary>
    /// msoOLEControlObject	12	OLE control object.
    /// </summary>
    msoOLEControlObject = 12,

    /// <summary>
    /// msoPicture	13	Picture.
    /// </summary>
    msoPicture = 13,

    /// <summary>
    /// msoPlaceholder	14	Placeholder.
    /// </summary>
    msoPlaceholder = 14,

    /// <summary>
    /// msoTextEffect	15	WordArt object.
    /// </summary>
    msoTextEffect = 15,

    /// <summary>
    /// msoMedia	16	Media.
    /// </summary>
    msoMedia = 16,

    /// <summary>
    /// msoTextBox	17	Text box.
    /// </summary>
    msoTextBox = 17,

    /// <summary>
    /// msoScriptAnchor	18	A script anchor shape (marker for client-side scripts).
    /// </summary>
    msoScriptAnchor = 18,

    /// <summary>
    /// msoTable	19	Table.
    /// </summary>
    msoTable = 19,

    /// <summary>
    /// msoCanvas	20	Canvas.
    /// </summary>
    msoCanvas = 20,

    /// <summary>
    /// msoDiagram	21	Diagram.
    /// </summary>
    msoDiagram = 21,

    /// <summary>
    /// msoInk	22	Ink.
    /// </summary>
    msoInk = 22,

    /// <summary>
    /// msoInkComment	23	Comment made with a tablet computer pen.
    /// </summary>
    msoInkComment = 23,

    /// <summary>
    /// msoSmartArt	24	SmartArt™ graphic.
    /// </summary>
    msoSmartArt = 24,

    /// <summary>
    /// msoSlicer	25	Slicer.
    /// </summary>
    msoSlicer = 25,

    /// <summary>
    /// msoWebVideo	26	Web video.
    /// </summary>
    msoWebVideo = 26
  }
    /// <summary>
    /// Matched to the Office type. Mixed is -2, left-to-right is 1 and right-to-left is 2.
    /// </summary>
    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoTextDirection")]
    public enum MsoTextDirection
    {
      /// <summary>
      /// msoTextDirectionMixed	-2	Mixed text flow.
      /// </summary>
      msoTextDirectionMixed = -2,

      /// <summary>
      /// msoTextDirectionLeftToRight	1	Left-to-right (LTR).
      /// </summary>
      msoTextDirectionLeftToRight = 1,

      /// <summary>
      /// msoTextDirectionRightToLeft	2	Right-to-left (RTL).
      /// </summary>
      msoTextDirectionRightToLeft = 2
    }
    /// <summary>
    /// Office's tri-state, where true is -1, not 1, and false is 0. Comparing against msoCTrue
    /// would miss ordinary true values.
    /// </summary>
    [TypeIdentifier("2df8d04c-5bfa-101b-bde5-00aa0044de52", "Microsoft.Office.Core.MsoTriState")]
    public enum MsoTriState
    {
      /// <summary>
      /// Value indicating the measurement this property represents is on.
      /// </summary>
      msoTrue = -1,

      /// <summary>
      /// Value indicating the measurement this property represents is off.
      /// </summary>
      msoFalse = 0,

      /// <summary>
      /// Value indicating the measurement this property represents behaves differently from False.
      /// </summary>
      msoCTrue = 1,

      /// <summary>
      /// A value used to toggle the measurement represented by the property to the opposite state for each shape in the selection.
      /// </summary>
      msoTriStateToggle = -3,

      /// <summary>
      /// Value indicating that two or more values exist for the measurement this property represents.
      /// </summary>
      msoTriStateMixed = -2
    }
}
