/*
 * Abstract generic base for a list-and-detail screen over items of type T, keeping a cached item
 * list, the selected item and tab, pager values and search text as bindable dependency properties.
 * Derived classes supply data loading, searching, saving and copying the selected list item into
 * the detail fields; this base calls them at set points. Shared flags such as IsNew, IsChanged,
 * RowTotal and SelectedIndex are written both to StorageHelper and to this instance, and the
 * status text goes to splitterTabListDetailClass. Loading runs
 * DependencySplitterTabListDetailBaseClass_Loaded, then SetListView, SetEdit, SetNew and Undo move
 * the screen between list, edit and new states. Most of these steps set the ignore-change flag
 * before changing values so their own writes do not count as user edits.
 */
using Dorsavan.Xaml.ControlBase;
using Dorsavan.Xaml.Storage;
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Text;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dorsavan.Xaml.Framework
{
    public abstract class DependencySplitterTabListDetailBaseClass<T> : DependencyObjectClass, IDependencySplitterTabListDetail, System.IDisposable
    {
        #region Constructors
        public DependencySplitterTabListDetailBaseClass()
        {

        }
        #endregion

        #region Dispose
        /// <summary>
        /// Clears both caches; the null checks skip SetValue when a cache is already null.
        /// </summary>
        public void Dispose()
        {
            if (ListCache != null)
                ListCache = null;

            if (ListCacheObservable != null)
                ListCacheObservable = null;
        }
        #endregion

        #region ICommand Properties
        /// <summary>
        /// The command is built on the first get and stored in StorageHelper, and later gets return
        /// the stored instance; it runs Search only while CanSearch reports a non-empty SearchText.
        /// </summary>
        public ICommand SearchCommand
        {
            get
            {
                if (StorageHelper.PropCommandWPFSearch == null)
                    StorageHelper.PropCommandWPFSearch = new Global.RelayCommandClass(param => this.Search(), param => this.CanSearch());

                return StorageHelper.PropCommandWPFSearch;
            }
        }
        #endregion

        #region Global Variables
        /// <summary>
        /// When true, SaveSetAfterSave falls back to SetEdit.
        /// </summary>
        protected bool isOk = false;
        protected bool isTransferListToDetail = false;

        private int nWorkingListIndex = 0;
        private int nRecordLimit = 0;
        private int nSelectedListIndex;

        private Global.GlobalMethodClass globalMethod = new Global.GlobalMethodClass();
        protected StringBuilder sMessage = new StringBuilder();

        /// <summary>
        /// Written by SetListView when a row is selected and read back by RestoreSelectedItem.
        /// </summary>
        public T SelectedPresentationItemBackup;
        #endregion

        #region Global Variable (Properties)
        /// <summary>
        /// Receives the list status text and the New-after-save setting, and is the target of
        /// SetFocus; most public methods dereference it without a null check, so it must be set
        /// before they run.
        /// </summary>
        public SplitterTabListDetailClass splitterTabListDetailClass { get; set; }
        /// <summary>
        /// Grids searched for input controls at load time; null or empty skips the search.
        /// </summary>
        public List<Grid> gridList { get; set; }

        public bool isValueChanged { get; set; }

        public int WorkingListIndex
        {
            get { return nWorkingListIndex; }
            set { nWorkingListIndex = value; }
        }

        /// <summary>
        /// Maximum row count for SetNew; 0 or less means no limit.
        /// </summary>
        public int PropRecordLimit
        {
            get { return nRecordLimit; }
            set { nRecordLimit = value; }
        }

        /// <summary>
        /// Zero-based position of the selected item in ListCacheObservable; status text shows it
        /// plus one.
        /// </summary>
        public int PropSelectedListIndex
        {
            get { return nSelectedListIndex; }
            set { nSelectedListIndex = value; }
        }

        #endregion

        #region Dependency Properties
        public static readonly DependencyProperty NumberDecimalDigitsProperty = DependencyProperty.Register("NumberDecimalDigits", typeof(int), typeof(DependencySplitterTabListDetailBaseClass<T>), new PropertyMetadata(0));
        public int NumberDecimalDigits
        {
            get { return (int)GetValue(NumberDecimalDigitsProperty); }
            set { SetValue(NumberDecimalDigitsProperty, value); }
        }

        public static readonly DependencyProperty NullSubstituteDerivedFromProperty = DependencyProperty.Register("NullSubstituteDerivedFrom", typeof(string), typeof(DependencySplitterTabListDetailBaseClass<T>), new PropertyMetadata(null));
        public string NullSubstituteDerivedFrom
        {
            get { return (string)GetValue(NullSubstituteDerivedFromProperty); }
            set { SetValue(NullSubstituteDerivedFromProperty, value); }
        }

        public static readonly DependencyProperty GroupBoxHeaderProperty = DependencyProperty.Register("GroupBoxHeader", typeof(string), typeof(DependencySplitterTabListDetailBaseClass<T>), new PropertyMetadata(null));
        public string GroupBoxHeader
        {
            get { return (string)GetValue(GroupBoxHeaderProperty); }
            set { SetValue(GroupBoxHeaderProperty, value); }
        }

        public static readonly DependencyProperty PageSizeDefaultProperty = DependencyProperty.Register("PageSizeDefault", typeof(int), typeof(DependencySplitterTabListDetailBaseClass<T>), new PropertyMetadata(0));
        public int PageSizeDefault
        {
            get { return (int)GetValue(PageSizeDefaultProperty); }
            set { SetValue(PageSizeDefaultProperty, value); }
        }

        public static readonly DependencyProperty ItemCountPagerProperty = DependencyProperty.Register("ItemCountPager", typeof(int), typeof(DependencySplitterTabListDetailBaseClass<T>), new PropertyMetadata(0));
        public int ItemCountPager
        {
            get { return (int)GetValue(ItemCountPagerProperty); }
            set { SetValue(ItemCountPagerProperty, value); }
        }

        public static readonly DependencyProperty PageIndexPagerProperty = DependencyProperty.Register("PageIndexPager", typeof(int), typeof(DependencySplitterTabListDetailBaseClass<T>), new PropertyMetadata(0));
        public int PageIndexPager
        {
            get { return (int)GetValue(PageIndexPagerProperty); }
            set { SetValue(PageIndexPagerProperty, value); }
        }

        public static readonly DependencyProperty DataIndexProperty = DependencyProperty.Register("DataIndex", typeof(int), typeof(DependencySplitterTabListDetailBaseClass<T>), new PropertyMetadata(0));
        public int DataIndex
        {
            get { return (int)GetValue(DataIndexProperty); }
            set { SetValue(DataIndexProperty, value); }
        }

        /// <summary>
        /// Holds the list rows; SetListView looks up the selected item here and a ListViewClass
        /// change copies its Count into StorageHelper.RowTotal.
        /// </summary>
        public static readonly DependencyProperty ListCacheObservableProperty = DependencyProperty.Register("ListCacheObservable", typeof(ObservableCollection<T>), typeof(DependencySplitterTabListDetailBaseClass<T>), new PropertyMetadata(null));
        public ObservableCollection<T> ListCacheObservable
        {
            get { return (ObservableCollection<T>)GetValue(ListCacheObservableProperty); }
            set { SetValue(ListCacheObservableProperty, value); }
        }

        public static readonly DependencyProperty ListCacheProperty = DependencyProperty.Register("ListCache", typeof(IEnumerable<T>), typeof(DependencySplitterTabListDetailBaseClass<T>), new PropertyMetadata(null));
        public IEnumerable<T> ListCache
        {
            get { return (IEnumerable<T>)GetValue(ListCacheProperty); }
            set { SetValue(ListCacheProperty, value); }
        }

        /// <summary>
        /// Registered once per closed type T, since each generic instantiation has its own static
        /// field.
        /// </summary>
        public static readonly DependencyProperty SelectedPresentationItemProperty = DependencyProperty.Register("SelectedPresentationItem", typeof(T), typeof(DependencySplitterTabListDetailBaseClass<T>), new PropertyMetadata(null));
        public T SelectedPresentationItem
        {
            get { return (T)GetValue(SelectedPresentationItemProperty); }
            set { SetValue(SelectedPresentationItemProperty, value); }
        }

        public static readonly DependencyProperty SelectedTabIndexProperty = DependencyProperty.Register("SelectedTabIndex", typeof(int), typeof(DependencySplitterTabListDetailBaseClass<T>), new PropertyMetadata(0));
        public int SelectedTabIndex
        {
            get { return (int)GetValue(SelectedTabIndexProperty); }
            set { SetValue(SelectedTabIndexProperty, value); }
        }

        public static readonly DependencyProperty IsTabEnabledProperty = DependencyProperty.Register("IsTabEnabled", typeof(bool), typeof(DependencySplitterTabListDetailBaseClass<T>), new PropertyMetadata(false));
        public bool IsTabEnabled
        {
            get { return (bool)GetValue(IsTabEnabledProperty); }
            set { SetValue(IsTabEnabledProperty, value); }
        }

        public static readonly DependencyProperty IsNotEnabledProperty = DependencyProperty.Register("IsNotEnabled", typeof(bool), typeof(DependencySplitterTabListDetailBaseClass<T>), new PropertyMetadata(false));
        public bool IsNotEnabled
        {
            get { return (bool)GetValue(IsNotEnabledProperty); }
            set { SetValue(IsNotEnabledProperty, value); }
        }

        public static readonly DependencyProperty DetailTextProperty = DependencyProperty.Register("DetailText", typeof(string), typeof(DependencySplitterTabListDetailBaseClass<T>), new PropertyMetadata(""));
        public string DetailText
        {
            get { return (string)GetValue(DetailTextProperty); }
            set { SetValue(DetailTextProperty, value); }
        }

        public static readonly DependencyProperty SearchTextProperty = DependencyProperty.Register("SearchText", typeof(string), typeof(DependencySplitterTabListDetailBaseClass<T>), new PropertyMetadata(""));
        public string SearchText
        {
            get { return (string)GetValue(SearchTextProperty); }
            set { SetValue(SearchTextProperty, value); }
        }

        public static readonly DependencyProperty TitleTextProperty = DependencyProperty.Register("TitleText", typeof(string), typeof(DependencySplitterTabListDetailBaseClass<T>), new PropertyMetadata(""));
        public string TitleText
        {
            get { return (string)GetValue(TitleTextProperty); }
            set { SetValue(TitleTextProperty, value); }
        }

        public static readonly DependencyProperty SearchTooltipProperty = DependencyProperty.Register("SearchTooltip", typeof(string), typeof(DependencySplitterTabListDetailBaseClass<T>), new PropertyMetadata(""));
        public string SearchTooltip
        {
            get { return (string)GetValue(SearchTooltipProperty); }
            set { SetValue(SearchTooltipProperty, value); }
        }

        public static readonly DependencyProperty SearchTextTooltipProperty = DependencyProperty.Register("SearchTextTooltip", typeof(string), typeof(DependencySplitterTabListDetailBaseClass<T>), new PropertyMetadata(""));
        public string SearchTextTooltip
        {
            get { return (string)GetValue(SearchTextTooltipProperty); }
            set { SetValue(SearchTextTooltipProperty, value); }
        }
        #endregion


        #region Abstract Methods
        /// <summary>
        /// Of these, the base calls New from ListViewEmpty and SaveSetAfterSave, Populate at load,
        /// Search through SearchCommand and TransferListToDetail from SetListView; the others are
        /// left for callers.
        /// </summary>
        public abstract void ConfigureComboBoxID();

        public abstract void Delete();

        public abstract void New();

        public abstract void Populate();

        public abstract bool Save();

        public abstract void Search();

        public abstract void TransferListToDetail();

        public abstract bool ValidateForm();        
        #endregion

        #region Private Methods
        /// <summary>
        /// False for null or empty SearchText, which disables the search command.
        /// </summary>
        private bool CanSearch()
        {
            bool result = true;

            if (string.IsNullOrEmpty(SearchText))
                result = false;

            return result;
        }

        /// <summary>
        /// Status becomes "&lt;PropApplication&gt;: No data found.", then a blank record is started
        /// and the first tab is shown.
        /// </summary>
        protected void ListViewEmpty()
        {
            splitterTabListDetailClass.ListViewStatusText = this.PropApplication + ": No data found.";

            this.New();
            SelectedTabIndex = 0;
            IsTabEnabled = true;
        }

        /// <summary>
        /// Example: PropSelectedListIndex 2 and RowTotal 10 give "&lt;PropApplication&gt;: 3 of
        /// 10".
        /// </summary>
        protected void ListViewNotEmpty()
        {
            splitterTabListDetailClass.ListViewStatusText = this.PropApplication + ": " + (PropSelectedListIndex + 1) + " of " + StorageHelper.RowTotal;
            IsTabEnabled = true;
        }
        #endregion

        #region Overrided Methods

        protected override void OnEnableDisableChanged(object sender, Global.EnableDisableChangedEventArgs e)
        {

        }

        /// <summary>
        /// Dispatch uses the sender's simple type name, so a sender whose type is named
        /// differently, such as a subclass or this object when Undo calls in, falls to default and
        /// only the change flags are updated.
        /// </summary>
        public override void OnObjectValueChanged(object sender, Global.ObjectValueChangedEventArgs e)
        {
            base.OnObjectValueChanged(sender, e);

            switch (sender.GetType().Name)
            {
                case "CheckBoxClass":
                case "ComboBoxClass":
                case "DatePickerClass":
                case "RadioButtonClass":
                case "TextBoxClass":
                case "TypedTextBoxClass":
                    this.IsObjectValueChanged = true;
                    break;
                // A list selection leaves new-record mode and records the row count and selected
                // position in StorageHelper.
                case "ListViewClass":
                    StorageHelper.IsNew = false;
                    IsNew = StorageHelper.IsNew;

                    StorageHelper.RowTotal = this.ListCacheObservable.Count;
                    StorageHelper.SelectedIndex = PropSelectedListIndex;

                    this.IsObjectValueChanged = true;
                    break;
                default:
                    break;
            }

            // Runs for every sender; IsNotEnabled follows the change flag, so it is true while
            // edits are pending.
            StorageHelper.IsChanged = e.IsChanged;
            IsNotEnabled = e.IsChanged;
        }
        #endregion

        #region Public Methods

        /// <summary>
        /// Order matters: controls are found and hooked before the flags are set, and changes are
        /// ignored before initial values and Populate run so loading does not look like an edit.
        /// The ignore flag is left on here; SetEdit and SetListView end by turning it off.
        /// </summary>
        public void DependencySplitterTabListDetailBaseClass_Loaded()
        {
            if (this.gridList != null && this.gridList.Count > 0)
            {
                this.DependencySplitterTabListDetailControlFind(gridList);
            }

            this.OnSetChangeFlag(new Global.SetChangeFlagEventArgs(true, false));
            this.OnIgnoreChange(new Global.IgnoreChangeEventArgs(true));

            StorageHelper.PageSizeDefault = PageSizeDefault;
            SearchText = null;
            // Calls ToLower on StorageHelper.OptionTextShort, so that value must be set before
            // loading.
            SearchTextTooltip = "Please enter a string to go to a " + StorageHelper.OptionTextShort.ToLower() + " starting with the entered value.";

            this.OnInitializeValue(new System.EventArgs());
            this.Populate();
            Mouse.OverrideCursor = null;

            this.SetFocus(splitterTabListDetailClass);
        }

        /// <summary>
        /// Runs ControlFind on each grid in turn with ControlObjectCallback as the callback.
        /// </summary>
        public void DependencySplitterTabListDetailControlFind(List<Grid> placeholder)
        {
            foreach (var p in placeholder)
            {
                base.ControlFind(p, this.ControlObjectCallback);
            }
        }

        /// <summary>
        /// Returns to the row saved by the last SetListView, restoring both its index and its item.
        /// </summary>
        public void RestoreSelectedItem()
        {
            StorageHelper.IsNew = false;
            IsNew = StorageHelper.IsNew;

            PropSelectedListIndex = StorageHelper.SelectedIndex;
            SelectedPresentationItem = this.SelectedPresentationItemBackup;
        }

        /// <summary>
        /// Example: a non-empty key with IsNewAfterSave true starts a new record; an empty key with
        /// isOk true goes to edit mode; otherwise nothing changes.
        /// </summary>
        public void SaveSetAfterSave(string pKey)
        {
            if ((string.IsNullOrEmpty(pKey) == false) && (splitterTabListDetailClass.IsNewAfterSave == true))
            {
                this.New();
            }
            else if (isOk == true)
            {
                this.SetEdit();
            }
        }

        /// <summary>
        /// Clears the new and changed flags in both places, then, with changes ignored, updates the
        /// status and raises CloneValue only when rows exist, and turns ignoring off at the end.
        /// </summary>
        public void SetEdit()
        {
            StorageHelper.IsNew = false;
            IsNew = StorageHelper.IsNew;

            this.OnSetChangeFlag(new Global.SetChangeFlagEventArgs(true, false)); ;
            IsChanged = false;
            StorageHelper.IsChanged = IsChanged;

            this.OnIgnoreChange(new Global.IgnoreChangeEventArgs(true));

            if (StorageHelper.RowTotal > 0)
            {
                this.ListViewNotEmpty();
                this.OnCloneValue(new System.EventArgs());
            }
            this.OnIgnoreChange(new Global.IgnoreChangeEventArgs(false));
        }

        public void SetListView()
        {
            this.OnSetChangeFlag(new Global.SetChangeFlagEventArgs(true, false)); ;
            this.OnIgnoreChange(new Global.IgnoreChangeEventArgs(true));

            StorageHelper.IsNew = false;
            IsNew = StorageHelper.IsNew;

            // IndexOf returns -1 when the selected item is not in the list, such as when it is
            // null, so the index is clamped to 0; Convert.ToInt16 throws OverflowException for an
            // index above 32767.
            PropSelectedListIndex = Convert.ToInt16(this.ListCacheObservable.IndexOf(SelectedPresentationItem));
            if (PropSelectedListIndex < 0)
                PropSelectedListIndex = 0;

            // Records the selection, keeps a backup for RestoreSelectedItem and fills the detail
            // fields before CloneValue is raised.
            if (StorageHelper.RowTotal > 0)
            {
                StorageHelper.SelectedIndex = PropSelectedListIndex;
                this.SelectedPresentationItemBackup = SelectedPresentationItem;
                this.TransferListToDetail();
                this.OnCloneValue(new System.EventArgs());
            }

            if (StorageHelper.RowTotal > 0)
            {
                // Example: SelectedIndex 4 with RowTotal 12 shows "<PropApplication>: 5 of 12";
                // with no rows the tab is disabled instead.
                splitterTabListDetailClass.ListViewStatusText = this.PropApplication + ": " + (StorageHelper.SelectedIndex + 1) + " of " + StorageHelper.RowTotal;
                IsTabEnabled = true;
            }
            else
            {
                splitterTabListDetailClass.ListViewStatusText = this.PropApplication + ": No data found.";
                IsTabEnabled = false;
            }

            this.SetFocus(splitterTabListDetailClass);

            this.OnIgnoreChange(new Global.IgnoreChangeEventArgs(false));
        }
        /// <summary>
        /// The new-record flags are set before the limit check, so they stay set even when the
        /// limit blocks the new record.
        /// </summary>
        public void SetNew()
        {
            this.OnSetChangeFlag(new Global.SetChangeFlagEventArgs(true, false)); ;
            IsChanged = false;

            StorageHelper.IsNew = true;
            IsNew = StorageHelper.IsNew;

            StorageHelper.IsChanged = IsChanged;

            // Example: limit 50 with RowTotal 50 shows the message and leaves the tab as it was;
            // limit 0 always takes the else branch.
            if ((nRecordLimit > 0) && (StorageHelper.RowTotal >= nRecordLimit))
            {
                MessageBox.Show("The system is configured to limit the number of " + globalMethod.StringQueryPlural(this.PropApplicationShort.ToLower()) + " to " + nRecordLimit + ". Please either delete or edit an existing " + this.PropApplicationShort.ToLower() + ".", "Information", MessageBoxButton.OK);
            }
            else
            {
                IsTabEnabled = true;
                splitterTabListDetailClass.ListViewStatusText = "Add a new " + PropApplication;
            }
        }

        /// <summary>
        /// Raises UndoChange, then CloneValue, resets the change flag, and reports an unchanged
        /// value so IsNotEnabled and StorageHelper.IsChanged become false.
        /// </summary>
        public void Undo()
        {
            this.OnUndoChange(new System.EventArgs());
            this.OnCloneValue(new System.EventArgs());
            this.OnSetChangeFlag(new Global.SetChangeFlagEventArgs(true, false));
            this.OnObjectValueChanged(this, new Global.ObjectValueChangedEventArgs(false));

            this.SetFocus(splitterTabListDetailClass);
        }
        #endregion
    }
}
