/*
 * Exposes ControlGridViewSelectColumnBaseClass under a new type name in this namespace, adding
 * nothing but a public parameterless constructor.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

using Telerik.Windows;
using Telerik.Windows.Controls;

using Dorsavan.Xaml.ControlBase;
using Dorsavan.Xaml.TypeConverter;

namespace Dorsavan.Xaml.ScreenObject
{
	public class GridViewSelectColumnClass : ControlBase.ControlGridViewSelectColumnBaseClass
	{
		[ToolboxItem(true)]
		public GridViewSelectColumnClass() : base() { }
	}
}
