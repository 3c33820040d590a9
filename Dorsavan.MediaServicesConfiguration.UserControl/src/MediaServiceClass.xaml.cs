/*
 * Hosts the Media Service settings panel and keeps the enabled state of dependent options in line
 * with two switches on its MediaServiceViewModelClass. On load the view model is built, bound as
 * DataContext and loaded. Both enable rules are then applied once, so the panel matches the values
 * the view model holds after its load, before IgnoreChange is lifted. After that, the
 * maintain-recordings and purge-XMLs click handlers reapply the matching rule each time the user
 * clicks those options.
 */
using System;
using System.Windows;

namespace Dorsavan.MediaServicesConfiguration.UserControl
{
    /// <summary>
    /// Interaction logic for MediaService.xaml
    /// </summary>
    public partial class MediaServiceClass : Xaml.Framework.SimpleDetailClass, IDisposable
    {
        private MediaServiceViewModelClass mediaServiceViewModelClass;

        public void Dispose()
        {
            this.mediaServiceViewModelClass?.Dispose();
        }

        public MediaServiceClass()
        {
            InitializeComponent();
            // Static, so it disables the Windows Forms cross-thread check process-wide.
            System.Windows.Forms.Control.CheckForIllegalCrossThreadCalls = false;

            this.PropIsToolbarDriven = true;
            this.PropApplication = Dorsavan.MediaServicesConfiguration.Storage.StorageHelper.GetDescription(Dorsavan.MediaServicesConfiguration.Common.MediaFunction.MediaService);
            this.PropApplicationShort = "Configure Media Service";

        }

        #region Events

        private void MediaServiceClass_Loaded(object sender, RoutedEventArgs e)
        {

            base.UserControlClass_Loaded(sender, e);
            this.OnIgnoreChange(new Xaml.Global.IgnoreChangeEventArgs(true));


            this.mediaServiceViewModelClass = new MediaServiceViewModelClass(this);

            this.DataContext = this.mediaServiceViewModelClass;

            this.mediaServiceViewModelClass.gridList.Add(this.Panel1);

            this.mediaServiceViewModelClass.MediaServiceViewModel_Loaded();
            this.mediaServiceViewModelClass.PropApplication = this.PropApplication;
            this.mediaServiceViewModelClass.PropApplicationShort = this.PropApplicationShort;

            // Both rules run after the view model's load method because they read
            // IsMaintainRecordings and IsPurgeXMLs as that call leaves them, and they run before
            // IgnoreChange is set back to false.
            this.ProcessMaintainRecordingsSet();
            this.ProcessManageRecordedTVSet();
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

        private void isSynchronizeLibraryRecordings_Click(object sender, RoutedEventArgs e)
        {

        }

        private void isMaintainRecordings_Click(object sender, RoutedEventArgs e)
        {
            // Reapplies the maintain-recordings rule on each click, so the four dependent settings
            // follow the option.
            this.ProcessMaintainRecordingsSet();
        }
        private void IsConsolidateScheduleWithPrograms_Click(object sender, RoutedEventArgs e)
        {
            this.ProcessSynchronizeScheduleWithProgramsSet();
        }
        private void IsPurgeXMLs_Click(object sender, RoutedEventArgs e)
        {
            this.ProcessManageRecordedTVSet();
        }


        #endregion

        #region Subroutines

        /// <summary>
        /// Needs mediaServiceViewModelClass already set by the Loaded handler, since the field is
        /// dereferenced with no null check. Only a value equal to false disables the four
        /// dependents: program-name filter, purge days, schedule consolidation and file shares. Any
        /// other value enables all four; for example, IsMaintainRecordings true sets all four
        /// IsEnabled flags to true.
        /// </summary>
        private void ProcessMaintainRecordingsSet()
        {
            if (this.mediaServiceViewModelClass.IsMaintainRecordings == false)
            {
                this.mediaServiceViewModelClass.IsEnabledProgramNameFilter = false;
                this.mediaServiceViewModelClass.IsEnabledRecordingPurgeDays = false;
                this.mediaServiceViewModelClass.IsEnabledConsolidateScheduleWithPrograms = false;
                this.mediaServiceViewModelClass.IsEnabledFileShares = false;

            }
            else
            {
                this.mediaServiceViewModelClass.IsEnabledProgramNameFilter = true;
                this.mediaServiceViewModelClass.IsEnabledRecordingPurgeDays = true;
                this.mediaServiceViewModelClass.IsEnabledConsolidateScheduleWithPrograms = true;
                this.mediaServiceViewModelClass.IsEnabledFileShares = true;

            }
        }
        /// <summary>
        /// Mirrors IsPurgeXMLs into IsEnabledPurgeXMLs: false gives false, and any other value
        /// gives true.
        /// </summary>
        private void ProcessManageRecordedTVSet()
        {
            if (this.mediaServiceViewModelClass.IsPurgeXMLs == false)
            {
                this.mediaServiceViewModelClass.IsEnabledPurgeXMLs = false;

            }
            else
            {
                this.mediaServiceViewModelClass.IsEnabledPurgeXMLs = true;

            }
        }

        private void ProcessSynchronizeScheduleWithProgramsSet()
        {
        }
        #endregion
    }
}
