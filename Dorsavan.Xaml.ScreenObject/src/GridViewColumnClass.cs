/*
 * Declares a grid column type that adds only a public parameterless constructor to
 * GridViewColumnBaseClass.
 */
using System.Windows;
using System.Windows.Controls;

using Dorsavan.Xaml.ControlBase;
using Dorsavan.Xaml.TypeConverter;

namespace Dorsavan.Xaml.ScreenObject
{
	public class GridViewColumnClass : GridViewColumnBaseClass
	{
		public GridViewColumnClass() : base() { }
	}
}
