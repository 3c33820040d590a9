using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Dorsavan.MediaServicesConfiguration.Storage;

namespace Dorsavan.MediaServicesConfiguration
{
    public partial class HelpAbout : Window, IDisposable
    {
        #region Public Class Declaration

        public void Dispose()
        {
        }
        #endregion

        public HelpAbout()
        {
            string sWindowsBuildNumber = null; 
            string sWindowsProductName = null;

            System.Reflection.Assembly application = System.Reflection.Assembly.GetExecutingAssembly();
            // FileVersionInfo reads the version resource of the assembly file found at Location,
            // so sAssembly holds the file version string.
            System.Diagnostics.FileVersionInfo info = System.Diagnostics.FileVersionInfo.GetVersionInfo(application.Location);
            System.Reflection.AssemblyCopyrightAttribute copyrightAttribute = (System.Reflection.AssemblyCopyrightAttribute)Attribute.GetCustomAttribute(application, typeof(System.Reflection.AssemblyCopyrightAttribute));

            string sCopyright = copyrightAttribute.Copyright;
            string sAssembly = info.FileVersion;   

            // frmMain fills StorageHelper.PropOperatingSystemInfo when the program starts.
            sWindowsBuildNumber = StorageHelper.PropOperatingSystemInfo.BuildNumber;
            sWindowsProductName = StorageHelper.PropOperatingSystemInfo.ProductName;

            InitializeComponent();
            Title = "Help About";
            imageLogo.Source = new System.Windows.Media.Imaging.BitmapImage(new Uri("Image/help.png", UriKind.Relative));
            WindowStartupLocation = System.Windows.WindowStartupLocation.CenterScreen;

            this.tbDevelopers.Text = "\nMedia Services Configuration " + sAssembly + "\n\n" + sCopyright +
                "\n" + "Developers: Alex Sample" +
              "\nWindows Version: " + sWindowsProductName + " Build: " + sWindowsBuildNumber;
        }

        private void buttonCancel_Click(object sender, RoutedEventArgs e)
        {
            Close();
        }

        protected override void OnClosing(CancelEventArgs e)
        {
        }
    }
}
