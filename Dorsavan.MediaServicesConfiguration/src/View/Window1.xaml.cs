using System;
using System.Windows;
using Dorsavan.MediaServicesConfiguration.Storage;

namespace Dorsavan.MediaServicesConfiguration
{
    /// <summary>
    /// The main window (View/Window1.xaml): a menu, the grid that holds the open service screen
    /// and a status bar, all bound to Window1ViewModelClass.
    /// </summary>
    public partial class frmMain : Window
    {
        private readonly Window1ViewModelClass window1ViewModel;

        public frmMain()
        {
            InitializeComponent();

            // HelpAbout reads the Windows build and product name from here.
            StorageHelper.PropOperatingSystemInfo = new Dorsavan.Global.GlobalMethodClass().GetWindowsVersion();
            // ExitCommand closes this window.
            StorageHelperNotify.PropWin = this;

            window1ViewModel = new Window1ViewModelClass(this);
            window1ViewModel.PlaceHolder = PlaceHolder;
            DataContext = window1ViewModel;
        }

        private void frmMain_Loaded(object sender, RoutedEventArgs e)
        {
            window1ViewModel.Window1ViewModelClass_Loaded();
        }

        /// <summary>
        /// App runs with ShutdownMode.OnExplicitShutdown, so closing the main window ends the
        /// application here.
        /// </summary>
        protected override void OnClosed(EventArgs e)
        {
            base.OnClosed(e);
            Application.Current.Shutdown();
        }
    }
}
