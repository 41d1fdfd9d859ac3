namespace Syrira.Deployment.UniversalSetup
{
    #region

    using System.Collections.Generic;
    using System.Windows;

    #endregion

    /// <summary>
    ///   Interaction logic for MainWindow.xaml
    /// </summary>
    public partial class MainWindow : Window
    {
        #region Constructors and Destructors

        public MainWindow()
        {
            this.InitializeComponent();
        }

        #endregion

        #region Public Properties

        public List<string> ReceivedCommandLineArguments { get; set; }

        #endregion
    }
}
