/*
 * Marks each item container that this tree view prepares as a root node, using the attached
 * IsRootNode property, which defaults to false.
 */
using System.Data;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Media.Animation;

using Dorsavan.Xaml.ControlBase;

namespace Dorsavan.Xaml.ScreenObject
{
	public abstract class TreeViewBaseClass : ControlTreeViewBaseClass
	{
		public static bool GetIsRootNode(DependencyObject obj)
		{
			return (bool)obj.GetValue(IsRootNodeProperty);
		}
		
		public static void SetIsRootNode(DependencyObject obj, bool value)
		{
			obj.SetValue(IsRootNodeProperty, value);
		}
		public static readonly DependencyProperty IsRootNodeProperty =
			 DependencyProperty.RegisterAttached("IsRootNode", typeof(bool),
			 typeof(TreeViewBaseClass), new PropertyMetadata(false));
		
		protected override void PrepareContainerForItemOverride(DependencyObject element, object item)
		{
			// Set before the base preparation runs, so the flag is already in place for anything
			// that step applies.
			SetIsRootNode(element, true);
		
			base.PrepareContainerForItemOverride(element, item);
		}
    }
}
