using System.Windows;
using System.Windows.Documents;
using Dorsavan.MediaServicesConfiguration.Storage;
using Dorsavan.Xaml.Storage;

namespace Dorsavan.MediaServicesConfiguration
{
   /// <summary>
   /// Run the application.
   /// </summary>
    public partial class App : Application
    {
        protected override void OnStartup(StartupEventArgs e)
        {
            base.OnStartup(e);
            // With OnExplicitShutdown the process does not end when its windows close: frmMain
            // calls Shutdown when the main window closes.
            ShutdownMode = ShutdownMode.OnExplicitShutdown;
        }

        protected override void OnExit(ExitEventArgs e)
        {
            base.OnExit(e);
        }
    }
}
