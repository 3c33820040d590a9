/*
 * Declares an abstract pager base that derives from ControlDataPagerBaseClass and adds only an
 * empty constructor.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;

using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.Storage;
using Dorsavan.Xaml.ControlBase;


namespace Dorsavan.Xaml.ScreenObject
{
    /// <summary>
    /// Adds no behaviour to ControlDataPagerBaseClass.
    /// </summary>
    public abstract class DataPagerBaseClass : ControlDataPagerBaseClass
    {
		/// <summary>
		/// DataPagerClass marks its own constructor ToolboxItem(true), while this abstract base
		/// marks its constructor false.
		/// </summary>
		[ToolboxItem(false)]
		public DataPagerBaseClass()
		{}
    }
}
