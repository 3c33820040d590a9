/*
 * Implements a split list-and-detail user control whose file commands come in through OnFile.
 * Delete asks for confirmation first. New marks StorageHelper.IsNew before calling the derived
 * New. Save validates, then saves and reports success or failure, worded as add or edit according
 * to StorageHelper.IsNew. Derived classes supply the record operations through six abstract
 * members; here Save returns a bool that decides success. Success pop-ups depend on
 * PropIsDisplayConfirmationMessages, while every failure raises a message box.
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

    public class SplitterTabListDetailClass : SplitterTabListDetailBaseClass
    {
        #region Construction Logic
        public SplitterTabListDetailClass()
        {
        }

        public override void OnObjectValueChanged(object sender, ObjectValueChangedEventArgs e)
        {
           // Only defers to the base handler, so the base class keeps its handling of object value
           // changes.
           base.OnObjectValueChanged(sender, e); 
        }
        #endregion Construction Logic

        #region Methods
        public override void Delete()
        {
        }

        public override void New()
        {
        }

        public override bool Save()
        {
            return (true);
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
        #endregion Methods
    }

    public abstract class SplitterTabListDetailBaseClass : UserControlClass, ISplitterTabListDetail
    {
        #region Variables - Definition
        protected bool isOk;
        /// <summary>
        /// sOption holds "add" or "edit" for the current save, and sText holds the message prefix
        /// built from it.
        /// </summary>
        protected string sKey;
        protected string sOption;
        protected string sText;

        private GlobalMethodClass globalMethod = new GlobalMethodClass();
        private String sApplication;
        private String sApplicationShort;
        /// <summary>
        /// Controls only the success pop-ups after delete and save. Failure messages are shown
        /// regardless of this setting.
        /// </summary>
        private Boolean isDisplayConfirmationMessages;
        private Boolean isNewAfterSave;
        private int nPageSizeDefault;
        private int nRecordLimit;
        private ListBox listView;

        /// <summary>
        /// Null metadata makes the default false.
        /// </summary>
        public static readonly DependencyProperty EnableDisableProperty =
        DependencyProperty.Register(
        "EnableDisable",
        typeof(bool),
        typeof(SplitterTabListDetailBaseClass),
        null
        );

        /// <summary>
        /// Null metadata makes the default null.
        /// </summary>
        public static readonly DependencyProperty ListViewStatusTextProperty =
        DependencyProperty.Register(
        "ListViewStatusText",
        typeof(string),
        typeof(SplitterTabListDetailBaseClass),
        null
        );

        /// <summary>
        /// Null metadata makes the default null.
        /// </summary>
        public static readonly DependencyProperty StatusTextProperty =
        DependencyProperty.Register(
        "StatusText",
        typeof(string),
        typeof(SplitterTabListDetailBaseClass),
        null
        );

        public String PropApplication
        {
            get { return this.sApplication; }
            set { this.sApplication = value; }
        }

        public String PropApplicationShort
        {
            get { return this.sApplicationShort; }
            set { this.sApplicationShort = value; }
        }
        public Boolean PropIsDisplayConfirmationMessages
        {
            get { return this.isDisplayConfirmationMessages; }
            set { this.isDisplayConfirmationMessages = value; }
        }
        public bool IsNewAfterSave
        {
            get { return this.isNewAfterSave; }
            set { this.isNewAfterSave = value; }
        }
        public int PageSizeDefault
        {
            get { return this.nPageSizeDefault; }
            set { this.nPageSizeDefault = value; }
        }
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
        public bool EnableDisable
        {
            get { return (bool)GetValue(EnableDisableProperty); }
            set
            {
                SetValue(EnableDisableProperty, value);
            }
        }
        public string ListViewStatusText
        {
            get { return (string)GetValue(ListViewStatusTextProperty); }
            set
            {
                SetValue(ListViewStatusTextProperty, value);
            }
        }
        public string StatusText
        {
            get { return (string)GetValue(StatusTextProperty); }
            set
            {
                SetValue(StatusTextProperty, value);
            }
        }

        protected StringBuilder sMessage = new StringBuilder();
        #endregion Variables - Definition

        #region Construction Logic
        protected SplitterTabListDetailBaseClass()
        {
        }
        /// <summary>
        /// The first time this handler runs while IsIgnoreChanges is true, it turns the flag off,
        /// so suppression lasts until that layout pass.
        /// </summary>
        protected void FormClass_LayoutUpdated(object sender, EventArgs e)
        {
            if (this.IsIgnoreChanges)
            {
                this.IsIgnoreChanges = false;

            }
        }

        public abstract void Delete();
        public abstract void New();
        /// <summary>
        /// Unlike the other list-detail bases, Save here returns a bool, and OnFile uses it as the
        /// success result.
        /// </summary>
        public abstract bool Save();
        public abstract void TransferListToDetail();
        public abstract void Undo();
        public abstract bool ValidateForm();

        public void OnFile(Object sender, FileEventArgs e)
        {
            FileEventArgs.RequestType request = e.Request;

            switch (request)
            {
                case FileEventArgs.RequestType.Delete:
                    // Reset before the confirmation prompt, so a cancelled delete leaves isOk
                    // false.
                    this.isOk = false;

                    // PropApplicationShort must be non-null here, because it is lowercased for the
                    // prompt. Any answer other than OK ends the request.
                    if (MessageBox.Show("Are you sure you want to delete this " + this.PropApplicationShort.ToLower() + " record?", "Information", MessageBoxButton.OKCancel) != MessageBoxResult.OK)
                    {
                        break;
                    }
                    try
                    {
                        // Any exception from Delete is caught below and shown to the user, leaving
                        // isOk false.
                        this.Delete();
                        this.isOk = true;
                    }
                    catch (Exception eDelete)
                    {
                        this.isOk = false;
                        MessageBox.Show("Your attempt to delete " + this.globalMethod.StringQueryIndefiniteArticleAppend(this.PropApplicationShort.ToLower()) + " failed with the following error:\n\n" + eDelete.Message, "Information", MessageBoxButton.OK);
                    }

                    // The success message needs both a delete that did not throw and confirmation
                    // messages turned on.
                    if (this.isOk && this.PropIsDisplayConfirmationMessages)
                    {
                        MessageBox.Show("The " + this.PropApplicationShort + " was deleted successfully.", "Information", MessageBoxButton.OK);

                    }
                    break;

                case FileEventArgs.RequestType.New:
                    // Save reads this shared static flag to word its messages as "add" rather than
                    // "edit".
                    StorageHelper.IsNew = true;
                    this.New();
                    break;

                case FileEventArgs.RequestType.Save:
                    this.isOk = false;
                    // If Save returns false without throwing, this stays null. Concatenating null
                    // gives an empty string, so the error text after the colon is blank.
                    String sResult = null;

                    if (StorageHelper.IsNew)
                    {
                        this.sOption = "add";
                    }
                    else
                    {
                        this.sOption = "edit";
                    }

                    // With StorageHelper.IsNew true, the prefix is "Your attempt to add " followed
                    // by the result of StringQueryIndefiniteArticleAppend for
                    // PropApplicationShort.
                    this.sText = "Your attempt to " + this.sOption + " " + this.globalMethod.StringQueryIndefiniteArticleAppend(this.PropApplicationShort);

                    // Clears the shared builder before validation, so messages from an earlier
                    // attempt do not carry over.
                    this.sMessage.Length = 0;
                    // When validation fails, Save is not called.
                    if (this.ValidateForm())
                    {
                        try
                        {
                            // Both a false return and a thrown exception count as failure.
                            this.isOk = this.Save();
                        }
                        catch (Exception eUpdate)
                        {
                            this.isOk = false;
                            sResult = eUpdate.Message;
                        }
                        finally
                        {
                            if (this.isOk)
                            {
                                if (this.PropIsDisplayConfirmationMessages)
                                {
                                    MessageBox.Show(this.sText + " was successful.", "Information", MessageBoxButton.OK);

                                }
                            }
                            else
                            {
                                MessageBox.Show(this.sText + " failed with the following error:\n\n" + sResult, "Error", MessageBoxButton.OK);
                            }
                        }
                    }
                    else
                    {
                        // Validation errors are read from StorageHelper.PropMessage, not from this
                        // class's sMessage builder.
                        MessageBox.Show(this.sText + " failed with the following errors:\n\n" + StorageHelper.PropMessage.ToString(), "Error", MessageBoxButton.OK);
                    }
                    break;

                case FileEventArgs.RequestType.Undo:
                    this.Undo();
                    break;
            }
        }
        public void UserControlClass_Loaded(Object sender, RoutedEventArgs e)
        {
        }
        #endregion Construction Logic
    }
}
