/*
 * Chooses whether a save file dialog is offered a filename.
 */
namespace Syrira.Applications.TelneRen2.Controllers.Document.Extensions
{
    public enum SaveFileDialogFilePrompt
    {
        DontOfferFilename,
        OfferFilename
    }
}
