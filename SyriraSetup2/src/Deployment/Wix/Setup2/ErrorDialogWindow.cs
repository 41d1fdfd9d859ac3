using Syrira.Applications.ControlCenter3.UI.UI.Dialogs;

namespace Syrira.Deployment.Wix.Setup2
{
    /// <summary>
    /// The setup's error message: the modal information dialog with the error text.
    /// </summary>
    internal static class ErrorDialogWindow
    {
        internal static void Error(string text)
        {
            InfoDialogWindow.Info(text);
        }
    }
}
