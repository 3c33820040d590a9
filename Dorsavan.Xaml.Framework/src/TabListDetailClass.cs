/*
 * Implements a list-and-detail user control with a tab control for the detail area. The ListBox
 * and tab control must be supplied through PropListView and PropTabControl. OnDataNavigation
 * brings the list selection into range and returns focus to the list. OnFile handles delete (after
 * confirmation), new (subject to an optional record limit), save (after validation) and undo by
 * calling the abstract members that derived classes supply. The Loaded handler runs a one-time
 * TransferListToDetail when isTransferListToDetail is set.
 */
namespace Dorsavan.Xaml.Framework
{
    using System;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using Dorsavan.Xaml.ControlBase;
    using Dorsavan.Xaml.Global;
    using Dorsavan.Xaml.Storage;
    using Dorsavan.Xaml.ScreenObject;

    public class TabListDetailClass : TabListDetailBaseClass
    {
        #region Construction Logic
        public TabListDetailClass()
        {
        }

        public override void Delete(int npIndex)
        {
        }

        public override void New()
        {
        }

        public override String Save()
        {
            return string.Empty;
        }
        public override void TransferListToDetail()
        {
        }
        public override void Undo()
        {
        }

        public override bool ValidateForm()
        {
            return false;
        }
        #endregion Construction Logic
    }

    public abstract class TabListDetailBaseClass : UserControlClass, ITabListDetail
    {
        #region Variables - Definition
        private GlobalMethodClass globalMethod = new GlobalMethodClass();

        protected bool isOk;
        /// <summary>
        /// When this is true at load time, UserControlClass_Loaded runs TransferListToDetail once
        /// and then clears it.
        /// </summary>
        protected bool isTransferListToDetail;
        /// <summary>
        /// A value of zero or less turns off the record limit checked by the New request.
        /// </summary>
        private int nRecordLimit;
        private ListBox listView;
        private TabControlClass tabControl;
        private String sApplication;
        /// <summary>
        /// ValidateForm implementations can append errors here. OnFile clears it before validating
        /// and shows its text when validation fails.
        /// </summary>
        protected StringBuilder sMessage = new StringBuilder();

        public Int32 PropRecordLimit
        {
            get { return this.nRecordLimit; }
            set { this.nRecordLimit = value; }
        }

        public ListBox PropListView
        {
            get { return this.listView; }
            set { this.listView = value; }
        }
        public TabControlClass PropTabControl
        {
            get { return this.tabControl; }
            set { this.tabControl = value; }
        }

        public String PropApplication
        {
            get { return this.sApplication; }
            set { this.sApplication = value; }
        }
        #endregion Variables - Definition

        #region Construction Logic
        public TabListDetailBaseClass()
        {
        }

        private void TransferDataToDetail()
        {
        }

        public void CheckChanged()
        {
        }

        public void ListView_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
        }

        /// <summary>
        /// Brings the selection into range before handling the request. With 4 items, an index of 7
        /// becomes 3 and an index of -1 becomes 0. Home then moves to the first row.
        /// </summary>
        public void OnDataNavigation(Object sender, DataNavigationEventArgs e)
        {
            int nItems = this.listView.Items.Count;
            if (this.listView.SelectedIndex < 0)
            {
                this.listView.SelectedIndex = 0;
            }
            else if (this.listView.SelectedIndex >= nItems - 1)
            {
                this.listView.SelectedIndex = nItems - 1;
            }

            switch (e.Request)
            {
                case DataNavigationEventArgs.RequestType.End:
                    break;

                case DataNavigationEventArgs.RequestType.Home:
                    this.listView.SelectedIndex = 0;
                    break;

                case DataNavigationEventArgs.RequestType.Next:
                    break;
            }
            // Moves keyboard focus back to the list after every navigation request.
            this.listView.Focus();
        }

        public void OnFile(Object sender, FileEventArgs e)
        {
            // The count and selection are captured on entry, so Delete receives the index that was
            // selected when the request arrived, or -1 if nothing was selected.
            int nItems = this.listView.Items.Count;
            int nSelectedIndex = this.listView.SelectedIndex;
            bool valid = false;
            string option = null;

            switch (e.Request)
            {
                case FileEventArgs.RequestType.Delete:
                    // Uses sApplication exactly as set, so its case shows unchanged in the prompt.
                    // Cancelling skips the delete.
                    if (MessageBox.Show("Are you sure you want to delete this " + this.sApplication + " record?", "Information", MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                    {
                        break;
                    }
                    valid = false;
                    try
                    {
                        // Exceptions from Delete are reported in a message box instead of
                        // propagating out of the handler.
                        this.Delete(nSelectedIndex);
                        valid = true;
                    }
                    catch (Exception ex)
                    {
                        valid = false;
                        MessageBox.Show("Your attempt to delete " + this.globalMethod.StringQueryIndefiniteArticleAppend(this.sApplication) + " failed with the following error:\n\n" + ex.Message, "Information", MessageBoxButton.OK);
                    }
                    break;

                case FileEventArgs.RequestType.New:
                    // With limit 5 and 5 items, New is refused with a message. With limit 0, no
                    // count is enforced. sApplication must not be null, because it is lowercased.
                    if ((this.nRecordLimit > 0) && (this.listView.Items.Count >= this.nRecordLimit))
                    {
                        MessageBox.Show("The system is configured to limit the number of " + this.globalMethod.StringQueryPlural(this.sApplication.ToLower()) +
                            " to " + this.nRecordLimit + ". Please either delete or edit an existing " + this.sApplication.ToLower() + ".", "Information", MessageBoxButton.OK);
                        break;
                    }
                    // The tab control is enabled before New runs, so the detail tabs are usable
                    // for the new record.
                    this.tabControl.IsEnabled = true;
                    // IsIgnoreChanges is true while New runs, so changes made during
                    // initialisation are ignored.
                    this.IsIgnoreChanges = true;
                    this.New();
                    this.IsIgnoreChanges = false;
                    this.sInformation.Text = "Add a new " + this.sApplication;
                    break;

                case FileEventArgs.RequestType.Save:
                    valid = false;
                    // This prefix is shared by the exception message and the validation-failure
                    // message below.
                    String sTitle1 = "Your attempt to " + option + " " + this.globalMethod.StringQueryIndefiniteArticleAppend(this.sApplication);
                    this.sMessage.Length = 0;
                    // When validation fails, Save is skipped and the errors gathered in sMessage
                    // are shown.
                    if (this.ValidateForm() )
                    {
                        try
                        {
                            // Success here is judged only by Save not throwing. Its returned
                            // string is not inspected.
                            this.Save();
                            valid = true;
                        }
                        catch (Exception eUpdate)
                        {
                            valid = false;
                            MessageBox.Show(sTitle1 + " failed with the following error:\n\n" + eUpdate.Message, "Information", MessageBoxButton.OK);
                        }
                    }
                    else
                    {
                        MessageBox.Show(sTitle1 + " failed with the following errors:\n\n" + this.sMessage.ToString(), "Information", MessageBoxButton.OK);
                    }
                    break;

                case FileEventArgs.RequestType.Undo:
                    
                    this.Undo();
                    break;
            }
        }
        public void SetChange()
        { 
        }

        public void SetToolbar()
        {
        }

        public void UserControlClass_Loaded(Object sender, RoutedEventArgs e)
        {
            // SetChange runs on every load, before the one-time transfer.
            this.SetChange();
            if (this.isTransferListToDetail)
            {
                this.IsIgnoreChanges = true;
                this.TransferListToDetail();
                this.IsIgnoreChanges = false;
                this.isTransferListToDetail = false;
            }
        }
        #endregion Construction Logic

        /// <summary>
        /// Derived classes supply these. Delete takes the list index captured in OnFile, and Save
        /// returns a String.
        /// </summary>
        public abstract void Delete(int npIndex);
        public abstract void New();
        public abstract String Save();
        public abstract void TransferListToDetail();
        public abstract void Undo();
        public abstract bool ValidateForm();
    }
}
