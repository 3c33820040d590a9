/*
 * Hosts the Media Database Backup Service settings panel as a toolbar-driven detail control whose
 * bindings come from a MediaDatabaseBackupServiceViewModelClass. The constructor fixes the header
 * texts. The Loaded handler then builds the view model, makes it the DataContext, hands it Panel1
 * and runs its load step, and Dispose releases it. Everything done on load sits between an
 * IgnoreChange notification with true and one with false.
 */
using Dorsavan.MediaDatabase.Storage;
using System;
using System.Windows;

namespace Dorsavan.MediaServicesConfiguration.UserControl
{
    /// <summary>
    /// Interaction logic for MediaDatabaseBackupService.xaml
    /// </summary>
    public partial class MediaDatabaseBackupServiceClass : Xaml.Framework.SimpleDetailClass, IDisposable
    {
        /// <summary>
        /// Assigned only in the Loaded handler, so it stays null until the control has loaded.
        /// </summary>
        private MediaDatabaseBackupServiceViewModelClass mediaDatabaseBackupServiceViewModelClass;

        public void Dispose()
        {
            // The null-conditional call makes Dispose do nothing when the control was never
            // loaded.
            this.mediaDatabaseBackupServiceViewModelClass?.Dispose();
        }

        public MediaDatabaseBackupServiceClass()
        {
            InitializeComponent();
            // This static Windows Forms setting turns off the cross-thread call check for every
            // Windows Forms control in the process, not just this one.
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;

            this.PropIsToolbarDriven = true;
            this.PropApplication = Dorsavan.MediaServicesConfiguration.Storage.StorageHelper.GetDescription(Dorsavan.MediaServicesConfiguration.Common.MediaFunction.MediaDatabaseBackupService);
            this.PropApplicationShort = "Configure Media Database Backup Service";

        }

        #region Events

        private void MediaDatabaseBackupServiceClass_Loaded(object sender, RoutedEventArgs e)
        {

            base.UserControlClass_Loaded(sender, e);
            this.OnIgnoreChange(new Xaml.Global.IgnoreChangeEventArgs(true));


            this.mediaDatabaseBackupServiceViewModelClass = new MediaDatabaseBackupServiceViewModelClass(this);

            this.DataContext = this.mediaDatabaseBackupServiceViewModelClass;

            this.mediaDatabaseBackupServiceViewModelClass.gridList.Add(this.Panel1);

            this.mediaDatabaseBackupServiceViewModelClass.MediaDatabaseBackupServiceViewModel_Loaded();
            this.mediaDatabaseBackupServiceViewModelClass.PropApplication = this.PropApplication;
            this.mediaDatabaseBackupServiceViewModelClass.PropApplicationShort = this.PropApplicationShort;
            this.OnIgnoreChange(new Xaml.Global.IgnoreChangeEventArgs(false));
        }

        #endregion

        #region Event Handlers

        private void isDatabaseBackupSet_Click(object sender, RoutedEventArgs e)
        {

        }

        private void isServerSet_Click(object sender, RoutedEventArgs e)
        {

        }


        #endregion
    }
}
