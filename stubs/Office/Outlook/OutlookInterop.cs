// Stand-in for Microsoft.Office.Interop.Outlook (the Outlook object model's interop assembly):
// only the types and members part 001 calls. Enum values are those of the Outlook object model;
// olFormatHTML and olNormalWindow are the stand-in's defaults.
using System;
using System.Collections;

namespace Microsoft.Office.Interop.Outlook
{
    public interface Application
    {
        string Version { get; }

        /// <summary>
        /// The topmost Inspector or Explorer, or null.
        /// </summary>
        object ActiveWindow();

        Inspector ActiveInspector();

        NameSpace Session { get; }
    }

    public interface NameSpace
    {
        Store DefaultStore { get; }
    }

    public interface Store
    {
        MAPIFolder GetDefaultFolder(OlDefaultFolders FolderType);
    }

    public interface MAPIFolder
    {
        Items Items { get; }
    }

    public interface Items : IEnumerable
    {
        /// <summary>
        /// Sorts by a property given as "[Name]"; Descending is a bool.
        /// </summary>
        void Sort(string Property, object Descending = null);

        int Count { get; }
    }

    public interface Inspector
    {
        /// <summary>
        /// The Word document that edits the item.
        /// </summary>
        object WordEditor { get; }

        object CurrentItem { get; }

        OlWindowState WindowState { get; }
    }

    public interface Explorer
    {
        object ActiveInlineResponse { get; }

        object ActiveInlineResponseWordEditor { get; }

        OlWindowState WindowState { get; }
    }

    public interface MailItem
    {
        string Subject { get; }

        string Body { get; }

        OlBodyFormat BodyFormat { get; }

        Recipients Recipients { get; }

        DateTime SentOn { get; }
    }

    public interface Recipients : IEnumerable
    {
    }

    public interface Recipient
    {
        string Name { get; }

        string Address { get; }
    }

    public enum OlBodyFormat
    {
        olFormatPlain = 1,
        olFormatHTML = 2
    }

    public enum OlWindowState
    {
        olMinimized = 1,
        olNormalWindow = 2
    }

    public enum OlDefaultFolders
    {
        olFolderSentMail = 5
    }
}
