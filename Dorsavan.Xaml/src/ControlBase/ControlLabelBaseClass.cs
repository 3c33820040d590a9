/*
 * Abstract Label subclass with no added members; derived labels behave as Label.
 */
using System.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlLabelBaseClass : Label
    {

    }
}
