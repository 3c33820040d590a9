/*
 * An empty class with only a parameterless constructor.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Dorsavan.Xaml.ScreenObject
{
	public class EventHandlerClass
	{
		public EventHandlerClass()
		{
		}
	}
}
