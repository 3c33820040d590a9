/*
 * Abstract Hyperlink subclass; Hyperlink is a flow-content element, not a Control, and nothing is
 * added.
 */
using System.Windows.Documents;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlHyperlinkBaseClass : Hyperlink
    {

    }
}
