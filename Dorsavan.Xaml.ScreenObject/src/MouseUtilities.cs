/*
 * Reads the cursor position from user32 in screen pixels and converts it into the coordinate space
 * of a given WPF visual.
 */
using System;
using System.Windows;
using System.Windows.Media;

namespace Dorsavan.Xaml.ScreenObject
{
	public class MouseUtilities
    {
		/// <summary>
		/// The field order and 32-bit width match the Win32 POINT layout that GetCursorPos fills.
		/// </summary>
		private struct Win32Point
		{
			public Int32 X;
			public Int32 Y;
		}

		[System.Runtime.InteropServices.DllImport("user32.dll")]
        static extern bool GetCursorPos(ref Win32Point pt);

		[System.Runtime.InteropServices.DllImport("user32.dll")]
		static extern bool ScreenToClient(IntPtr hwnd, ref Win32Point pt);


        public static Point GetMousePosition(Visual relativeTo)
        {
            Win32Point mouse = new Win32Point();
            GetCursorPos(ref mouse);
            // PointFromScreen needs the visual to be connected to a presentation source.
            return relativeTo.PointFromScreen(new Point((double)mouse.X, (double)mouse.Y));
        }
	}
}
