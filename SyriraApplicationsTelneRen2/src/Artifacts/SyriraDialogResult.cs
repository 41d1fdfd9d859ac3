/*
 * Declares a three-way Yes, No or Cancel answer for a dialog.
 */
namespace Syrira.Applications.TelneRen2.Artifacts
{
    public enum SyriraDialogResult
    {
        Yes,
        No,
        Cancel
    };
}
