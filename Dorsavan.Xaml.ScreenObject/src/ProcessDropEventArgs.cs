/*
 * Carries the details of a drop that moves an item within an ObservableCollection: the collection,
 * the dragged item, its old and new indexes, and the effects the drag source allows. The internal
 * constructor fixes every value except Effects, so only code in this assembly can create these
 * arguments. Effects is the one settable property.
 */
using System;
using System.Collections.ObjectModel;
using System.Windows;

namespace Dorsavan.Xaml.ScreenObject
{
	public class ProcessDropEventArgs<ItemType> : EventArgs where ItemType : class
	{
		private ObservableCollection<ItemType> itemsSource;
        public ObservableCollection<ItemType> ItemsSource
        {
            get { return itemsSource; }
        }

		private ItemType dataItem;
        public ItemType DataItem
        {
            get { return dataItem; }

        }

		private int oldIndex;
        public int OldIndex
        {
            get { return oldIndex; }
        }

		private int newIndex;
        public int NewIndex
        {
            get { return newIndex; }
        }

		private DragDropEffects allowedEffects;
        public DragDropEffects AllowedEffects
        {
            get { return allowedEffects; }
        }

		private DragDropEffects effects; 
		public DragDropEffects Effects
        {
            get { return effects; }
            // Handlers set this to report the effect they actually performed. No check against
            // AllowedEffects happens here.
            set { effects = value; }
        }

        internal ProcessDropEventArgs(ObservableCollection<ItemType> itemsSource, ItemType dataItem,
								  int oldIndex, int newIndex, DragDropEffects allowedEffects)
        {
            this.itemsSource = itemsSource;
            this.dataItem = dataItem;
            this.oldIndex = oldIndex;
            this.newIndex = newIndex;
            this.allowedEffects = allowedEffects;
        }
	}
}
