/*
 * Abstract GroupBox subclass adding no members; derived group boxes behave as GroupBox.
 */
using System.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlGroupBoxBaseClass : GroupBox
    {

    }
}
