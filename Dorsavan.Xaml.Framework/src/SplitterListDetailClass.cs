/*
 * Implements a list-and-detail user control. A ListBox supplied through PropListView drives which
 * record is shown, and derived classes supply the record operations through six abstract members.
 * Setting the selection, moving data into the detail area and calling New all happen while
 * IsIgnoreChanges is true, so ListView_SelectionChanged does not re-enter SetListView. SetNew
 * enforces an optional record limit, and the Loaded handler runs a one-time TransferListToDetail
 * when isTransferListToDetail is set.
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

    public class SplitterListDetailClass : SplitterListDetailBaseClass
    {
        #region Variables - Definition
        #endregion Variables - Definition

        #region Construction Logic
        public SplitterListDetailClass()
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

    public abstract class SplitterListDetailBaseClass : UserControlClass, ISplitterListDetail
    {
        #region Variables - Definition
        protected bool isOk;
        /// <summary>
        /// One-shot flag: when it is true at load time, UserControlClass_Loaded runs
        /// TransferListToDetail once and then sets it back to false.
        /// </summary>
        protected Boolean isTransferListToDetail;
        /// <summary>
        /// Zero or a negative value means no limit, because SetNew checks the count only when this
        /// is greater than zero.
        /// </summary>
        private int nRecordLimit;
        /// <summary>
        /// Must be assigned through PropListView before SetListView or SetNew runs, because both
        /// read its Items and selection directly.
        /// </summary>
        private ListBox listView;
        private String sApplication;
        private GlobalMethodClass globalMethod = new GlobalMethodClass();

        /// <summary>
        /// Defaults to 0. OnNextFunction runs on every change of value, receiving both the old and
        /// the new value.
        /// </summary>
        public static DependencyProperty NextFunctionProperty =
        DependencyProperty.Register(
        "NextFunction",
        typeof(int),
        typeof(SplitterListDetailBaseClass),
        new PropertyMetadata(0, new PropertyChangedCallback(OnNextFunction)));

        public event RoutedPropertyChangedEventHandler<int> NextFunctionChanged
        {
            // Passes true for handledEventsToo, so subscribers still receive NextFunctionChanged
            // after another handler has marked it handled.
            add { AddHandler(SplitterListDetailBaseClass.NextFunctionChangedEvent, value, true); }
            remove { RemoveHandler(SplitterListDetailBaseClass.NextFunctionChangedEvent, value); }
        }

        /// <summary>
        /// Uses bubble routing, so the event travels from this control up through its ancestors in
        /// the element tree.
        /// </summary>
        public static readonly RoutedEvent NextFunctionChangedEvent =
        EventManager.RegisterRoutedEvent(
        "NextFunctionChanged",
        RoutingStrategy.Bubble,
        typeof(RoutedPropertyChangedEventHandler<int>),
        typeof(SplitterListDetailBaseClass));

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

        public String PropApplication
        {
            get { return this.sApplication; }
            set { this.sApplication = value; }
        }
        
        public int NextFunction
        {
            get { return (int)GetValue(NextFunctionProperty); }
            set { SetValue(NextFunctionProperty, value); } 
        }

        protected StringBuilder sMessage = new StringBuilder();
        #endregion Variables - Definition

        #region Construction Logic
        #region Property - Events
        /// <summary>
        /// The cast assumes the sender is this owner type, which holds because the property is
        /// registered only on SplitterListDetailBaseClass.
        /// </summary>
        private static void OnNextFunction(DependencyObject sender, DependencyPropertyChangedEventArgs e)
        {
            var oSender = (SplitterListDetailBaseClass)sender;

            int nOldValue = (int)e.OldValue;
            int nNewValue = (int)e.NewValue;

            RoutedPropertyChangedEventArgs<int> e1 = new RoutedPropertyChangedEventArgs<int>(nOldValue, nNewValue);
        }
        #endregion Property - Events

        /// <summary>
        /// Brings the selection into range, refreshes the detail area and toolbar, then writes a
        /// one-based position into the status text. With 5 items and SelectedIndex 2, the text
        /// reads "&lt;application&gt;: 3 of 5".
        /// </summary>
        private void SetListView()
        {
            int nIndexDefault;
            int nRecordCount;
            int nIndex;

            nRecordCount = this.listView.Items.Count;
            nIndexDefault = -1;

            // ListView_SelectionChanged returns at once while this is true, so the SelectedIndex
            // writes below do not call SetListView again.
            this.IsIgnoreChanges = true;
            // A negative index (no selection) moves to the first row. An index at or past the last
            // row moves to the last row, so with 4 items an index of 6 becomes 3.
            if (this.listView.SelectedIndex < 0)
            {
                this.listView.SelectedIndex = 0;
            }
            else if (this.listView.SelectedIndex >= nRecordCount - 1)
            {
                this.listView.SelectedIndex = nRecordCount - 1;
            }
            // The detail transfer runs only when there is at least one record to show.
            if (nRecordCount > 0)
            {
                this.TransferDataToDetail();
            }
            this.IsIgnoreChanges = false;

            // Runs after IsIgnoreChanges has been cleared, so the toolbar update is not
            // suppressed.
            this.SetToolbar();

            nIndex = this.listView.SelectedIndex;
            if (nRecordCount > 0)
            {
                this.sInformation.Text = this.sApplication + ": " + (nIndex + 1) + " of " + nRecordCount;
            }
            else
            {
                // An empty list gets a "No data found." message in place of a position.
                this.sInformation.Text = this.sApplication + ": No data found.";
            }
        }


        private void TransferDataToDetail()
        {
        }

        public void CheckChanged()
        {
        }

        /// <summary>
        /// Reacts only to selection changes made by the user or by outside code. Changes made while
        /// IsIgnoreChanges is true are skipped.
        /// </summary>
        public void ListView_SelectionChanged(Object sender, SelectionChangedEventArgs e)
        {
            if (!this.IsIgnoreChanges)
            {
                this.SetListView();
            }
        }

        public void OnDataNavigation(Object sender, DataNavigationEventArgs e)
        {
        }
        public void OnFile(Object sender, FileEventArgs e)
        {
        }
        public void SetChange()
        {
        }
        public void SetNew()
        {
            // With limit 10 and 10 items, the user gets the message and New is not called. With
            // limit 0, this check never blocks. sApplication must not be null here, because it is
            // lowercased.
            if ((this.nRecordLimit > 0) && (this.listView.Items.Count >= this.nRecordLimit))
            {
                MessageBox.Show("The system is configured to limit the number of " + this.globalMethod.StringQueryPlural(this.sApplication.ToLower()) +
                    " to " + this.nRecordLimit + ". Please either delete or edit an existing " + this.sApplication.ToLower() + ".", "Information", MessageBoxButton.OK);
            }
            else
            {
                // New runs while IsIgnoreChanges is true, so selection changes it causes do not
                // trigger SetListView.
                this.IsIgnoreChanges = true;
                this.New();
                this.IsIgnoreChanges = false;
                this.sInformation.Text = "Add a new " + this.sApplication;
            }
        }

        public void SetToolbar()
        {
        }

        public void UserControlClass_Loaded(Object sender, RoutedEventArgs e)
        {
            // SetChange runs before the one-time transfer on every load.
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
        /// Derived classes supply these. Delete receives a list index, and Save returns a String.
        /// </summary>
        public abstract void Delete(int npIndex);
        public abstract void New();
        public abstract String Save();
        public abstract void TransferListToDetail();
        public abstract void Undo();
        public abstract bool ValidateForm();
    }
}
