// Stand-in for a running Outlook application (the Outlook object model behind
// Microsoft.Office.Interop.Outlook): in-memory mail items, a compose inspector or inline reply
// whose body is edited in a stand-in Word document, and a Sent Items folder.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Office.Interop.Outlook;
using OfficeStandIn.Word;

namespace OfficeStandIn.Outlook
{
    public class OutlookApplication : Application, NameSpace, Store, MAPIFolder
    {
        public OutlookApplication(string version = "16.0")
        {
            Version = version;
            Explorer = new OutlookExplorer();
            SentItems = new OutlookItems();
        }

        public string Version { get; set; }

        /// <summary>
        /// The main window; it is the active one while no inspector is open.
        /// </summary>
        public OutlookExplorer Explorer { get; private set; }

        /// <summary>
        /// The open compose window, or null.
        /// </summary>
        public OutlookInspector Inspector { get; set; }

        public OutlookItems SentItems { get; private set; }

        /// <summary>
        /// Opens a compose window on a new mail of the given body paragraphs.
        /// </summary>
        public OutlookMailItem Compose(string subject, params string[] bodyParagraphs)
        {
            var mail = new OutlookMailItem { Subject = subject };
            mail.Editor = new WordApplication(Version).Open(subject, bodyParagraphs);
            Inspector = new OutlookInspector { CurrentItem = mail };
            return mail;
        }

        /// <summary>
        /// Starts an inline reply of the given body paragraphs in the main window.
        /// </summary>
        public OutlookMailItem ReplyInline(string subject, params string[] bodyParagraphs)
        {
            var mail = new OutlookMailItem { Subject = subject };
            mail.Editor = new WordApplication(Version).Open(subject, bodyParagraphs);
            Explorer.ActiveInlineResponse = mail;
            Inspector = null;
            return mail;
        }

        public object ActiveWindow()
        {
            return Inspector != null ? (object)Inspector : Explorer;
        }

        public Inspector ActiveInspector()
        {
            return Inspector;
        }

        public NameSpace Session
        {
            get { return this; }
        }

        public Store DefaultStore
        {
            get { return this; }
        }

        /// <summary>
        /// Only Sent Items is kept.
        /// </summary>
        public MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType)
        {
            if (FolderType != OlDefaultFolders.olFolderSentMail)
            {
                throw new ArgumentException("No such folder in the stand-in", "FolderType");
            }
            return this;
        }

        Items MAPIFolder.Items
        {
            get { return SentItems; }
        }
    }

    public class OutlookInspector : Inspector
    {
        public OutlookInspector()
        {
            WindowState = OlWindowState.olNormalWindow;
        }

        public OutlookMailItem CurrentItem { get; set; }

        public OlWindowState WindowState { get; set; }

        public object WordEditor
        {
            get { return CurrentItem == null ? null : CurrentItem.Editor; }
        }

        object Inspector.CurrentItem
        {
            get { return CurrentItem; }
        }
    }

    public class OutlookExplorer : Explorer
    {
        public OutlookExplorer()
        {
            WindowState = OlWindowState.olNormalWindow;
        }

        public OutlookMailItem ActiveInlineResponse { get; set; }

        public OlWindowState WindowState { get; set; }

        public object ActiveInlineResponseWordEditor
        {
            get { return ActiveInlineResponse == null ? null : ActiveInlineResponse.Editor; }
        }

        object Explorer.ActiveInlineResponse
        {
            get { return ActiveInlineResponse; }
        }
    }

    public class OutlookMailItem : MailItem
    {
        private string mBody;

        public OutlookMailItem()
        {
            BodyFormat = OlBodyFormat.olFormatHTML;
            Recipients = new OutlookRecipients();
        }

        public string Subject { get; set; }

        /// <summary>
        /// While the mail is open in an editor, the editor's text, its paragraphs joined by CRLF.
        /// </summary>
        public string Body
        {
            get { return Editor == null ? mBody : Editor.Text.TrimEnd('\r').Replace("\r", "\r\n"); }
            set { mBody = value; }
        }

        public OlBodyFormat BodyFormat { get; set; }

        public OutlookRecipients Recipients { get; private set; }

        public DateTime SentOn { get; set; }

        /// <summary>
        /// The Word document that edits the body, while the mail is being composed.
        /// </summary>
        public WordDocument Editor { get; set; }

        Recipients MailItem.Recipients
        {
            get { return Recipients; }
        }
    }

    public class OutlookRecipients : Recipients
    {
        private readonly List<Recipient> mRecipients = new List<Recipient>();

        public OutlookRecipients Add(string name, string address)
        {
            mRecipients.Add(new OutlookRecipient { Name = name, Address = address });
            return this;
        }

        public IEnumerator GetEnumerator()
        {
            return mRecipients.GetEnumerator();
        }
    }

    public class OutlookRecipient : Recipient
    {
        public string Name { get; set; }

        public string Address { get; set; }
    }

    public class OutlookItems : Items
    {
        private List<object> mItems = new List<object>();

        public void Add(object item)
        {
            mItems.Add(item);
        }

        public int Count
        {
            get { return mItems.Count; }
        }

        /// <summary>
        /// Sorts by the item property named in brackets, e.g. "[SentOn]".
        /// </summary>
        public void Sort(string Property, object Descending = null)
        {
            var name = Property.Trim('[', ']');
            Func<object, object> key = item => item.GetType().GetProperty(name).GetValue(item, null);
            mItems = true.Equals(Descending) ? mItems.OrderByDescending(key).ToList() : mItems.OrderBy(key).ToList();
        }

        public IEnumerator GetEnumerator()
        {
            return mItems.GetEnumerator();
        }
    }
}
