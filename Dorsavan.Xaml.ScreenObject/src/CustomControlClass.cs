/*
 * Declares an empty concrete CustomControlClass over an abstract base. The base adds two events,
 * DataNavigation and File, each raised by a protected virtual method that passes this control as
 * sender. It also holds protected button, text block and flag fields for derived controls.
 */
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using Dorsavan.Xaml.Global;

using Dorsavan.Xaml.Storage;
using Dorsavan.Xaml.ValueConverter;
using Dorsavan.Xaml.ControlBase;

namespace Dorsavan.Xaml.ScreenObject
{
	//  This control is used in conjunction with the datagrid control.
	public class CustomControlClass : CustomControlBaseClass
	{
	}

	public abstract class CustomControlBaseClass : ControlCustomControlBaseClass
	{
		public event DataNavigationEventHandler DataNavigation;
		public delegate void DataNavigationEventHandler(object sender, DataNavigationEventArgs e);
		/// <summary>
		/// Does nothing when no handler is subscribed. Derived classes can override it to act
		/// before raising the event, or instead of raising it.
		/// </summary>
		protected virtual void OnDataNavigation(DataNavigationEventArgs e)
		{
			if (DataNavigation != null)
			{
				DataNavigation(this, e);
			}
		}

		public event FileEventHandler File;
		public delegate void FileEventHandler(object sender, FileEventArgs e);
		protected virtual void OnFile(FileEventArgs e)
		{
			if (File != null)
			{
				File(this, e);
			}
		}

		/// <summary>
		/// These are protected so derived controls can assign and wire them; this class never reads
		/// them.
		/// </summary>
		protected Button buttonFirst;
		protected Button buttonPrevious;
		protected Button buttonNext;
		protected Button buttonLast;
		protected Button buttonNew;
		protected Button buttonClose;
		protected Button buttonSave;
		protected Button buttonDelete;
		protected Button buttonUndo;

		protected TextBlock sInformation;

		protected bool isIgnoreChanges;
		private bool isToolbarDriven;

		protected bool isNew;

		public bool PropIsToolbarDriven
		{
			get
			{
				return this.isToolbarDriven;
			}
			set
			{
				this.isToolbarDriven = value;
			}
		}

		private GlobalMethodClass GlobalMethod = new GlobalMethodClass();
		private ValueConverterDateClass convDate = new ValueConverterDateClass();
		private ValueConverterIntClass convInt = new ValueConverterIntClass();
		private ValueConverterRateClass convRate = new ValueConverterRateClass();

	}
}
