/*
 * Hosts the Media Library Service settings panel as a toolbar-driven detail control bound to a
 * MediaLibraryServiceViewModelClass. The constructor sets the header texts. The Loaded handler
 * creates the view model with a reference back to this control, binds it as DataContext, registers
 * Panel1 in its gridList and runs its load method. Dispose hands cleanup to that view model, so
 * the control owns the view model's lifetime.
 */
using System;
using System.Windows;

namespace Dorsavan.MediaServicesConfiguration.UserControl
{
    /// <summary>
    /// Interaction logic for MediaLibraryService.xaml
    /// </summary>
    public partial class MediaLibraryServiceClass : Xaml.Framework.SimpleDetailClass, IDisposable
    {
        /// <summary>
        /// Null until the Loaded handler assigns it, which is why Dispose guards the call.
        /// </summary>
        private MediaLibraryServiceViewModelClass mediaLibraryServiceViewModelClass;

        public void Dispose()
        {
            this.mediaLibraryServiceViewModelClass?.Dispose();
        }

        public MediaLibraryServiceClass()
        {
            InitializeComponent();
            // Static, so it disables the Windows Forms cross-thread check process-wide for every
            // control.
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;

            this.PropIsToolbarDriven = true;
            this.PropApplication = Dorsavan.MediaServicesConfiguration.Storage.StorageHelper.GetDescription(Dorsavan.MediaServicesConfiguration.Common.MediaFunction.MediaLibraryService);
            this.PropApplicationShort = "Configure Media Library Service";

        }

        #region Events

        private void MediaLibraryServiceClass_Loaded(object sender, RoutedEventArgs e)
        {

            base.UserControlClass_Loaded(sender, e);
            // Raised with true here and with false as the handler's last step, so view model
            // construction, binding and loading all happen between the two notifications.
            this.OnIgnoreChange(new Xaml.Global.IgnoreChangeEventArgs(true));


            this.mediaLibraryServiceViewModelClass = new MediaLibraryServiceViewModelClass(this);

            this.DataContext = this.mediaLibraryServiceViewModelClass;

            this.mediaLibraryServiceViewModelClass.gridList.Add(this.Panel1);

            // The view model's load method runs before the header texts are copied onto it, so
            // during that call its PropApplication and PropApplicationShort have not yet been set
            // from this control.
            this.mediaLibraryServiceViewModelClass.MediaLibraryServiceViewModel_Loaded();
            this.mediaLibraryServiceViewModelClass.PropApplication = this.PropApplication;
            this.mediaLibraryServiceViewModelClass.PropApplicationShort = this.PropApplicationShort;
            this.OnIgnoreChange(new Xaml.Global.IgnoreChangeEventArgs(false));
        }

        #endregion

        #region Event Handlers

        private void isRebootSet_Click(object sender, RoutedEventArgs e)
        {

        }

        private void isServerSet_Click(object sender, RoutedEventArgs e)
        {

        }

        private void isManageHistory_Click(object sender, RoutedEventArgs e)
        {

        }

        private void isSynchronizeLibraryRecordings_Click(object sender, RoutedEventArgs e)
        {

        }

        private void isUseFilmCategories_Click(object sender, RoutedEventArgs e)
        {

        }

        private void isMaintainRecordings_Click(object sender, RoutedEventArgs e)
        {

        }
        private void IsPurgeXMLs_Click(object sender, RoutedEventArgs e)
        {

        }


        #endregion
    }
}
