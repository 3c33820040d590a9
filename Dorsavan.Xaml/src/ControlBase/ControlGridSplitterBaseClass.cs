/*
 * Abstract GridSplitter subclass with no members; derived splitters behave as GridSplitter.
 */
using System.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlGridSplitterBaseClass : GridSplitter
    {

    }
}
