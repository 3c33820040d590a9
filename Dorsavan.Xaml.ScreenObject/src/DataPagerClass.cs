/*
 * An empty concrete DataPagerBaseClass marked ToolboxItem(true).
 */
using System.ComponentModel;

using Dorsavan.Xaml.ControlBase;


namespace Dorsavan.Xaml.ScreenObject
{
    public class DataPagerClass : DataPagerBaseClass
    {
		[ToolboxItem(true)]
        public DataPagerClass()
        {
        }
    }
}
