/*
 * Hosts the Media Synchronization Service settings panel, bound to a
 * MediaSyncServiceViewModelClass that the Loaded handler creates, loads and sets as DataContext,
 * and that Dispose releases. Besides the shared load sequence, it passes the row picked in the
 * gridDatabases Telerik grid to the view model's SelectedDatabase.
 */
using Dorsavan.MediaDatabase.Storage;
using System;
using System.Windows;

namespace Dorsavan.MediaServicesConfiguration.UserControl
{
    /// <summary>
    /// Interaction logic for MediaSyncService.xaml
    /// </summary>
    public partial class MediaSyncServiceClass : Xaml.Framework.SimpleDetailClass, IDisposable
    {
        /// <summary>
        /// Null until the Loaded handler runs. The selection handler dereferences it, so selection
        /// changes are expected only after load.
        /// </summary>
        private MediaSyncServiceViewModelClass mediaSyncServiceViewModelClass;

        public void Dispose()
        {
            this.mediaSyncServiceViewModelClass?.Dispose();
        }

        public MediaSyncServiceClass()
        {
            InitializeComponent();
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;

            this.PropIsToolbarDriven = true;
            this.PropApplication = Dorsavan.MediaServicesConfiguration.Storage.StorageHelper.GetDescription(Dorsavan.MediaServicesConfiguration.Common.MediaFunction.MediaSyncService);
            this.PropApplicationShort = "Configure Media Synchronization Service";

        }

        #region Events

        private void MediaSyncServiceClass_Loaded(object sender, RoutedEventArgs e)
        {

            base.UserControlClass_Loaded(sender, e);
            this.OnIgnoreChange(new Xaml.Global.IgnoreChangeEventArgs(true));


            this.mediaSyncServiceViewModelClass = new MediaSyncServiceViewModelClass(this);

            this.DataContext = this.mediaSyncServiceViewModelClass;

            this.mediaSyncServiceViewModelClass.gridList.Add(this.Panel1);

            this.mediaSyncServiceViewModelClass.MediaSyncServiceViewModel_Loaded();
            this.mediaSyncServiceViewModelClass.PropApplication = this.PropApplication;
            this.mediaSyncServiceViewModelClass.PropApplicationShort = this.PropApplicationShort;
            this.OnIgnoreChange(new Xaml.Global.IgnoreChangeEventArgs(false));
        }

        #endregion

        #region Event Handlers

        private void gridDatabases_SelectionChanged(object sender, Telerik.Windows.Controls.SelectionChangeEventArgs e)
        {
            // A cleared selection leaves SelectedDatabase at its previous value rather than
            // setting it to null.
            if (this.gridDatabases.SelectedItem != null )
            {
                // Direct cast: a selected item that is not a ClientFolder throws
                // InvalidCastException instead of being skipped.
                this.mediaSyncServiceViewModelClass.SelectedDatabase = (Dorsavan.MediaDatabase.DataManager.ClientFolder)this.gridDatabases.SelectedItem;
                
            }
            // Marked handled on every selection change, whether a row was selected or cleared.
            e.Handled = true;
        }


        #endregion
    }
}
