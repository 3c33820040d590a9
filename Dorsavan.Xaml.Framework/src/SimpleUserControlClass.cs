/*
 * Concrete, instantiable form of SimpleUserControlBaseClass that adds no members of its own.
 */
using Dorsavan.Xaml.ValueConverter;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.ControlBase;
using System.Windows.Controls;

namespace Dorsavan.Xaml.Framework
{
    public class SimpleUserControlClass : SimpleUserControlBaseClass
    {
        public SimpleUserControlClass()
        {

        }
    }
}
