/*
 * Abstract subclass of Telerik's RadDataPager; adds no members, so pager behavior is unchanged.
 */
using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlGridViewDataPagerBaseClass : RadDataPager
    {

    }
}
