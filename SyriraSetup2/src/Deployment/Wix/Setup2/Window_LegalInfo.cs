using System.Windows;
using System.Windows.Controls;

namespace Syrira.Deployment.Wix.Setup2
{
    /// <summary>
    /// Shows one legal text (the EULA or the privacy policy) in a modal, read-only window.
    /// </summary>
    public class Window_LegalInfo : Window
    {
        private Window_LegalInfo(string title, string text)
        {
            Title = title;
            Width = 600;
            Height = 500;
            WindowStartupLocation = WindowStartupLocation.CenterScreen;
            Content = new TextBox
                      {
                          Text = text,
                          IsReadOnly = true,
                          TextWrapping = TextWrapping.Wrap,
                          VerticalScrollBarVisibility = ScrollBarVisibility.Auto
                      };
        }

        public static void Eula()
        {
            new Window_LegalInfo("End User License Agreement", Properties.Resources.Syrira_EULA_April2020Update1).ShowDialog();
        }

        public static void PrivacyPolicy()
        {
            new Window_LegalInfo("Privacy Policy", Properties.Resources.Syrira_PrivacyPolicy_August2024).ShowDialog();
        }
    }
}
