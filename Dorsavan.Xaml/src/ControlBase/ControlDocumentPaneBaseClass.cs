/*
 * Abstract Telerik RadDocumentPane subclass with only a protected pass-through constructor.
 */
using System.Windows.Controls;
using Telerik.Windows.Controls;
using System.Collections.Concurrent;

using Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlDocumentPaneBaseClass : RadDocumentPane
    {
        protected ControlDocumentPaneBaseClass() : base() { }
    }
}
