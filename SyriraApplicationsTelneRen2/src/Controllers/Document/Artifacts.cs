/*
 * Declares whether a document has unsaved changes and when saving shows a dialog.
 */
namespace Syrira.Applications.TelneRen2.Controllers.Document
{
    public enum TelnerenDocumentState
    {
        DocumentUnchanged,
        DocumentChanged
    }

    public enum SavingDocumentMode
    {
        ShowDialogAnyway,
        ShowDialogOnlyIfNeeded
    }
}
