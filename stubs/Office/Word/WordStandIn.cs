// Stand-in for a running Word application (the Word object model behind
// Microsoft.Office.Interop.Word): a plain in-memory document whose main story is one string,
// paragraphs ending in "\r" as in Word, with a selection, ranges and sentences over it.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Microsoft.Office.Interop.Word;

namespace OfficeStandIn.Word
{
    public class WordApplication : Application
    {
        public WordApplication(string version = "16.0")
        {
            Version = version;
            RecentFiles = new WordRecentFiles();
        }

        public string Version { get; set; }

        public WordDocument ActiveDocument { get; private set; }

        public WordRecentFiles RecentFiles { get; private set; }

        /// <summary>
        /// Opens a document of the given paragraphs and makes it the active one, with the caret at
        /// its start.
        /// </summary>
        public WordDocument Open(string fullName, params string[] paragraphs)
        {
            ActiveDocument = new WordDocument(this, fullName, string.Concat(paragraphs.Select(p => p + "\r")));
            return ActiveDocument;
        }

        public Selection Selection
        {
            get { return ActiveDocument == null ? null : ActiveDocument.Selection; }
        }

        public Window ActiveWindow
        {
            get { return ActiveDocument == null ? null : ActiveDocument.ActiveWindow; }
        }

        Document Application.ActiveDocument
        {
            get { return ActiveDocument; }
        }

        RecentFiles Application.RecentFiles
        {
            get { return RecentFiles; }
        }
    }

    public class WordDocument : Document
    {
        private readonly StringBuilder mText;

        internal WordDocument(WordApplication application, string fullName, string text)
        {
            mApplication = application;
            FullName = fullName;
            mText = new StringBuilder(text.EndsWith("\r") ? text : text + "\r");
            Saved = true;
            BackgroundRGB = 0xFFFFFF;
            Selection = new WordSelection(this);
            ActiveWindow = new WordWindow();
            CommentPositions = new List<int>();
            HyperlinkPositions = new List<int>();
            BookmarkPositions = new List<int>();
            InlineShapePositions = new List<int>();
        }

        private readonly WordApplication mApplication;

        /// <summary>
        /// The main story: every paragraph followed by "\r".
        /// </summary>
        public string Text
        {
            get { return mText.ToString(); }
        }

        public WordSelection Selection { get; private set; }

        public string FullName { get; set; }

        public bool ReadOnly { get; set; }

        public bool Saved { get; set; }

        public bool TrackRevisions { get; set; }

        public int BackgroundRGB { get; set; }

        public WordWindow ActiveWindow { get; private set; }

        /// <summary>
        /// Character positions of comments, hyperlinks, bookmarks and inline shapes; a range counts
        /// those inside it.
        /// </summary>
        public List<int> CommentPositions { get; private set; }

        public List<int> HyperlinkPositions { get; private set; }

        public List<int> BookmarkPositions { get; private set; }

        public List<int> InlineShapePositions { get; private set; }

        public StoryRanges StoryRanges
        {
            get { return new WordStoryRanges(this); }
        }

        public Shape Background
        {
            get { return new WordBackground(this); }
        }

        public Windows Windows
        {
            get { return new WordWindows(); }
        }

        public Application Application
        {
            get { return mApplication; }
        }

        Window Document.ActiveWindow
        {
            get { return ActiveWindow; }
        }

        internal void Insert(int position, string text)
        {
            mText.Insert(position, text);
        }

        internal void Remove(int start, int length)
        {
            mText.Remove(start, length);
        }

        /// <summary>
        /// Sentence bounds as Word counts them: a sentence runs to its closing . ! or ? and the
        /// spaces after it, or to its paragraph mark, which belongs to the paragraph's last sentence.
        /// </summary>
        internal List<KeyValuePair<int, int>> SentenceBounds()
        {
            var text = Text;
            var bounds = new List<KeyValuePair<int, int>>();
            int start = 0;
            int i = 0;
            while (i < text.Length)
            {
                char c = text[i++];
                bool ends = c == '\r';
                if (".!?".IndexOf(c) >= 0)
                {
                    while (i < text.Length && ".!?".IndexOf(text[i]) >= 0)
                    {
                        i++;
                    }
                    if (i == text.Length || text[i] == ' ' || text[i] == '\r')
                    {
                        while (i < text.Length && text[i] == ' ')
                        {
                            i++;
                        }
                        if (i < text.Length && text[i] == '\r')
                        {
                            i++;
                        }
                        ends = true;
                    }
                }
                if (ends)
                {
                    bounds.Add(new KeyValuePair<int, int>(start, i));
                    start = i;
                }
            }
            if (start < text.Length)
            {
                bounds.Add(new KeyValuePair<int, int>(start, text.Length));
            }
            return bounds;
        }
    }

    public class WordSelection : Selection
    {
        private readonly WordDocument mDocument;
        private int mStart;
        private int mEnd;

        internal WordSelection(WordDocument document)
        {
            mDocument = document;
            Information = new WordInformation();
            HeaderFooter = new WordHeaderFooter();
            ShapeRange = new WordShapeRange();
            ParagraphFormat = new WordParagraphFormat();
            Font = new WordFont();
        }

        /// <summary>
        /// Setting Start past End moves End along, and setting End before Start moves Start, as in
        /// Word; both stay inside the story.
        /// </summary>
        public int Start
        {
            get { return mStart; }
            set
            {
                mStart = Clamp(value);
                if (mEnd < mStart)
                {
                    mEnd = mStart;
                }
            }
        }

        public int End
        {
            get { return mEnd; }
            set
            {
                mEnd = Clamp(value);
                if (mStart > mEnd)
                {
                    mStart = mEnd;
                }
            }
        }

        /// <summary>
        /// Puts a collapsed caret at the given character position.
        /// </summary>
        public void SetCaret(int position)
        {
            End = position;
            Start = position;
        }

        public WordInformation Information { get; private set; }

        public WordHeaderFooter HeaderFooter { get; private set; }

        public WordShapeRange ShapeRange { get; private set; }

        public WordParagraphFormat ParagraphFormat { get; private set; }

        public WordFont Font { get; private set; }

        public Range Range
        {
            get { return new WordRange(mDocument, mStart, mEnd); }
        }

        public Sentences Sentences
        {
            get { return new WordSentences(mDocument, mStart, mEnd); }
        }

        public Application Application
        {
            get { return mDocument.Application; }
        }

        public Document Document
        {
            get { return mDocument; }
        }

        /// <summary>
        /// Deletes the selected text; a collapsed selection deletes the character after it, but not
        /// the story's last paragraph mark.
        /// </summary>
        public void Delete()
        {
            int length = mEnd > mStart ? mEnd - mStart : (mStart < mDocument.Text.Length - 1 ? 1 : 0);
            mDocument.Remove(mStart, length);
            mEnd = mStart;
        }

        /// <summary>
        /// Inserts at the end of the selection, which then extends over the new text.
        /// </summary>
        public void InsertAfter(string Text)
        {
            mDocument.Insert(mEnd, Text);
            mEnd += Text.Length;
        }

        private int Clamp(int position)
        {
            return Math.Max(0, Math.Min(position, mDocument.Text.Length));
        }

        SelectionInformation Selection.Information
        {
            get { return Information; }
        }

        HeaderFooter Selection.HeaderFooter
        {
            get { return HeaderFooter; }
        }

        ShapeRange Selection.ShapeRange
        {
            get { return ShapeRange; }
        }

        ParagraphFormat Selection.ParagraphFormat
        {
            get { return ParagraphFormat; }
        }

        Font Selection.Font
        {
            get { return Font; }
        }
    }

    public class WordRange : Range
    {
        private readonly WordDocument mDocument;
        private readonly int mEnd;

        internal WordRange(WordDocument document, int start, int end)
        {
            mDocument = document;
            Start = start;
            mEnd = end;
        }

        public int Start { get; private set; }

        internal int End
        {
            get { return mEnd; }
        }

        internal WordDocument Document
        {
            get { return mDocument; }
        }

        public WdStoryType StoryType
        {
            get { return WdStoryType.wdMainTextStory; }
        }

        public string Text
        {
            get { return mDocument.Text.Substring(Start, mEnd - Start); }
        }

        /// <summary>
        /// Units are characters; Count is how many characters back the returned one is.
        /// </summary>
        public Range Previous(object Unit = null, object Count = null)
        {
            int position = Start - (Count is int ? (int)Count : 1);
            return position < 0 ? null : new WordRange(mDocument, position, position + 1);
        }

        public Range Next(object Unit = null, object Count = null)
        {
            int position = mEnd + (Count is int ? (int)Count : 1) - 1;
            return position >= mDocument.Text.Length ? null : new WordRange(mDocument, position, position + 1);
        }

        public Sentences Sentences
        {
            get { return new WordSentences(mDocument, Start, mEnd); }
        }

        public Comments Comments
        {
            get { return new WordCount(mDocument.CommentPositions, this); }
        }

        public Hyperlinks Hyperlinks
        {
            get { return new WordCount(mDocument.HyperlinkPositions, this); }
        }

        public Bookmarks Bookmarks
        {
            get { return new WordCount(mDocument.BookmarkPositions, this); }
        }

        public InlineShapes InlineShapes
        {
            get { return new WordCount(mDocument.InlineShapePositions, this); }
        }
    }

    /// <summary>
    /// The sentences that a range touches, the first being the one holding its start.
    /// </summary>
    public class WordSentences : Sentences
    {
        private readonly List<KeyValuePair<int, int>> mSentences;
        private readonly WordDocument mDocument;

        internal WordSentences(WordDocument document, int start, int end)
        {
            mDocument = document;
            int last = Math.Min(start, document.Text.Length - 1);
            mSentences = document.SentenceBounds().Where(b => b.Value > last && b.Key <= Math.Max(end - 1, last)).ToList();
        }

        public Range this[int Index]
        {
            get
            {
                var bounds = mSentences[Index - 1];
                return new WordRange(mDocument, bounds.Key, bounds.Value);
            }
        }
    }

    public class WordCount : Comments, Hyperlinks, Bookmarks, InlineShapes
    {
        internal WordCount(List<int> positions, WordRange range)
        {
            Count = positions.Count(p => p >= range.Start && p < range.End);
        }

        public int Count { get; private set; }
    }

    public class WordStoryRanges : StoryRanges
    {
        private readonly WordDocument mDocument;

        internal WordStoryRanges(WordDocument document)
        {
            mDocument = document;
        }

        public IEnumerator GetEnumerator()
        {
            yield return new WordRange(mDocument, 0, mDocument.Text.Length);
        }
    }

    /// <summary>
    /// Selection.Information: every flag is false until set; the zoom is 100.
    /// </summary>
    public class WordInformation : SelectionInformation
    {
        private readonly Dictionary<WdInformation, object> mValues = new Dictionary<WdInformation, object>
        {
            { WdInformation.wdZoomPercentage, 100 }
        };

        public object this[WdInformation Type]
        {
            get
            {
                object value;
                return mValues.TryGetValue(Type, out value) ? value : false;
            }
            set { mValues[Type] = value; }
        }
    }

    public class WordHeaderFooter : HeaderFooter
    {
        public bool IsHeader { get; set; }
    }

    public class WordShapeRange : ShapeRange
    {
        public int Count { get; set; }
    }

    public class WordParagraphFormat : ParagraphFormat
    {
        public WdParagraphAlignment Alignment { get; set; }
    }

    public class WordFont : Font
    {
        public WordFont()
        {
            Name = "Calibri";
            Size = 11;
        }

        public string Name { get; set; }

        public float Size { get; set; }

        /// <summary>
        /// -1 (true) or 0 as in Word.
        /// </summary>
        public int Italic { get; set; }
    }

    public class WordBackground : Shape, FillFormat, ColorFormat
    {
        private readonly WordDocument mDocument;

        internal WordBackground(WordDocument document)
        {
            mDocument = document;
        }

        public FillFormat Fill
        {
            get { return this; }
        }

        public ColorFormat ForeColor
        {
            get { return this; }
        }

        public int RGB
        {
            get { return mDocument.BackgroundRGB; }
        }
    }

    /// <summary>
    /// A document window at Left/Top on the screen that lays text out in fixed-size cells: a
    /// paragraph per line, a character per column.
    /// </summary>
    public class WordWindow : Window
    {
        public WordWindow()
        {
            Left = 100;
            Top = 100;
            CharacterWidth = 7;
            LineHeight = 16;
        }

        public int Left { get; set; }

        public int Top { get; set; }

        public int CharacterWidth { get; set; }

        public int LineHeight { get; set; }

        public void GetPoint(out int ScreenPixelsLeft, out int ScreenPixelsTop, out int ScreenPixelsWidth, out int ScreenPixelsHeight, object obj)
        {
            var range = (WordRange)obj;
            var before = range.Document.Text.Substring(0, range.Start);
            ScreenPixelsLeft = Left + (before.Length - before.LastIndexOf('\r') - 1) * CharacterWidth;
            ScreenPixelsTop = Top + before.Count(c => c == '\r') * LineHeight;
            ScreenPixelsWidth = (range.End - range.Start) * CharacterWidth;
            ScreenPixelsHeight = LineHeight;
        }
    }

    public class WordWindows : Windows
    {
    }

    public class WordRecentFiles : RecentFiles
    {
        private readonly List<RecentFile> mFiles = new List<RecentFile>();

        public void Add(string fullPath)
        {
            mFiles.Add(new WordRecentFile { Path = System.IO.Path.GetDirectoryName(fullPath), Name = System.IO.Path.GetFileName(fullPath) });
        }

        public IEnumerator GetEnumerator()
        {
            return mFiles.GetEnumerator();
        }
    }

    public class WordRecentFile : RecentFile
    {
        public string Path { get; set; }

        public string Name { get; set; }
    }
}
