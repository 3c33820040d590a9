/*
 * Generic list and detail screen over items of type T that keeps the list, selection, pager and
 * status text in step with StorageHelper's shared state. Populate copies ListCache into
 * ListCacheObservable and records the row total and the selected item's index, with change
 * tracking switched off. New, Save, Delete and TransferListToDetail each reset the change flags
 * and raise status and mode text events in a set order. Clone raises the clone event after
 * initialization or save, to mark the values that a cancel returns to. Page numbers come from
 * CalculatePageNumber, using the selected item's list index and PageSizeDefault.
 */
using System;
using System.Windows;
using Dorsavan.Xaml.ScreenObject;
using System.Linq;
using System.Windows.Controls;
using Dorsavan.Xaml.Storage;
using System.Collections.ObjectModel;
using Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.Framework
{
    public class DependencySplitterTabListDetailClass<T> : DependencySplitterTabListDetailBaseClass<T>
    {
        GlobalMethodClass globalMethod = new GlobalMethodClass();

        public string sKey = "";

        public DependencySplitterTabListDetailClass()
        {
        }

        #region virtual procedure
        public virtual void loadOperation_Completed(object sender, EventArgs e)
        {
        }

        /// <summary>
        /// With an empty list, RowTotal and ItemCountPager keep their earlier values. DataIndex
        /// becomes -1 when the selected item is not in the list; with 25 items and the selected one
        /// at position 12, RowTotal becomes 25 and DataIndex becomes 12.
        /// </summary>
        public void ListCachePopulate()
        {
            if (this.ListCacheObservable.Count > 0)
            {
                Dorsavan.Xaml.Storage.StorageHelper.RowTotal = this.ListCacheObservable.Count;

                this.ItemCountPager = this.ListCacheObservable.Count;
            }
            this.DataIndex = this.ListCacheObservable.IndexOf(SelectedPresentationItem);
            SetListView();
        }

        public override void ConfigureComboBoxID()
        {
        }

        public void Clone()
        {
            //---
            // Set up clone to be referenced at cancel
            //---
            OnCloneValue(new EventArgs());
        }

        /// <summary>
        /// If DataIndex now points past the end, it moves back by one: with 4 items left and
        /// DataIndex 4 it becomes 3, selecting the new last item. An empty list gives -1, and the
        /// selection is then left as it was.
        /// </summary>
        public override void Delete()
        {
            if (this.DataIndex >= this.ListCacheObservable.Count) this.DataIndex--;
            if (this.DataIndex >= 0)
                SelectedPresentationItem = ListCacheObservable.ElementAt<T>(this.DataIndex);

            // When IsNewAfterSave is set, the list view refresh and the change-flag reset are
            // skipped.
            if (!this.splitterTabListDetailClass.IsNewAfterSave)
            {
                SetListView();

                OnSetChangeFlag(new SetChangeFlagEventArgs(true, false));
                IsChanged = false;
                StorageHelper.IsChanged = IsChanged;
            }

            OnStatusTextChanged(this, new StatusTextChangedEventArgs(StorageHelper.OptionTextShort + " deleted successfully"));

            SetPager();
        }

        /// <summary>
        /// Tracking is off while SetNew clears the list selection to -1 and the values are
        /// initialized, and Clone then records the blank record as the cancel baseline.
        /// </summary>
        public override void New()
        {
            OnIgnoreChange(new IgnoreChangeEventArgs(true));

            SetNew();

            PropSelectedListIndex = -1;
            OnInitializeValue(new EventArgs());

            Clone();

            OnStatusTextChanged(this, new StatusTextChangedEventArgs(""));
            OnModeStatusTextChanged(this, new ModeStatusTextChangedEventArgs("New"));

            OnIgnoreChange(new IgnoreChangeEventArgs(false));
        }

        /// <summary>
        /// A null or empty ListCache leaves ListCacheObservable and the counters untouched; focus
        /// then moves to the first eligible control of the screen.
        /// </summary>
        public override void Populate()
        {
            OnIgnoreChange(new IgnoreChangeEventArgs(true));
            if (ListCache != null)
                if (ListCache.Count<T>() > 0)
                {
                    this.ListCacheObservable = new ObservableCollection<T>(ListCache);
                    ListCachePopulate();
                }
            OnIgnoreChange(new IgnoreChangeEventArgs(false));

            SetFocus(splitterTabListDetailClass);
        }

        /// <summary>
        /// Always returns true. Flags are cleared and the clone is taken before the status is
        /// reported, so a later cancel returns to the values just saved.
        /// </summary>
        public override bool Save()
        {
            bool result = true;
            OnSetChangeFlag(new SetChangeFlagEventArgs(true, false));
            IsChanged = false;
            StorageHelper.IsChanged = IsChanged;

            Clone();

            if (Dorsavan.Xaml.Storage.StorageHelper.IsNew)
            {
                //---
                // Set match to currently selected record
                //---
                T tempMatch = SelectedPresentationItem;

                SetPager();

                // The selected item is captured before SetPager and assigned again afterwards, so
                // the newly added record stays selected.
                SelectedPresentationItem = tempMatch;

                OnStatusTextChanged(this, new StatusTextChangedEventArgs(StorageHelper.OptionTextShort + " added successfully"));
                return result;
            }

            OnStatusTextChanged(this, new StatusTextChangedEventArgs(StorageHelper.OptionTextShort + " saved successfully"));
            return result;
        }

        public override void Search()
        {
            // A negative index means the search found nothing; the message uses the plural of
            // PropApplicationShort and the search text, both in lower case.
            if (PropSelectedListIndex < 0)
            {
                MessageBox.Show("No " + globalMethod.StringQueryPlural(splitterTabListDetailClass.PropApplicationShort).ToLower() +
                                " were found starting with '" + this.SearchText.ToLower() + "'.", "Information",
                                MessageBoxButton.OK);
                return;
            }

            this.PageIndexPager = globalMethod.CalculatePageNumber(PropSelectedListIndex, PageSizeDefault);
        }

        public void SetPager()
        {
            // IndexOf returns -1 when the selected item is not in the list, and that value is
            // passed to CalculatePageNumber unchanged.
            this.PageIndexPager = globalMethod.CalculatePageNumber(ListCacheObservable.IndexOf(SelectedPresentationItem), PageSizeDefault);
        }

        public override void TransferListToDetail()
        {
            OnSetChangeFlag(new SetChangeFlagEventArgs(true, false));
            IsChanged = false;
            StorageHelper.IsChanged = IsChanged;

            StorageHelper.IsNew = false;
            IsNew = StorageHelper.IsNew;

            OnStatusTextChanged(this, new StatusTextChangedEventArgs(""));

            // The mode shows "Edit" only when StorageHelper reports at least one row; otherwise
            // the mode text is cleared.
            if (StorageHelper.RowTotal > 0)
                OnModeStatusTextChanged(this, new ModeStatusTextChangedEventArgs("Edit"));
            else
                OnModeStatusTextChanged(this, new ModeStatusTextChangedEventArgs(""));
        }

        /// <summary>
        /// The form is valid only when no SetValidation handler appended to the freshly created
        /// StorageHelper.PropMessage.
        /// </summary>
        public override bool ValidateForm()
        {
            bool result = false;
            StorageHelper.PropMessage = new System.Text.StringBuilder();
            OnSetValidation(new SetValidationEventArgs());
            if (StorageHelper.PropMessage.Length == 0) result = true;
            else result = false;
            return result;
        }

        #endregion
    }

}
