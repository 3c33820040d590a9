/*
 * Concrete HelpClass with no members; everything comes from HelpBaseClass.
 */
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;

namespace Dorsavan.Xaml.ScreenObject
{
    public class HelpClass : HelpBaseClass
    {
    }
}
