using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;


using Dorsavan.Global;
using Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.ScreenObject
{
    #region Class - RibbonWindowClass

    /// <summary>
    /// Concrete, toolbox-visible ribbon window; it adds nothing to RibbonWindowBaseClass.
    /// </summary>
    public class RibbonWindowClass : RibbonWindowBaseClass
    {
        #region Constructor Section

        /// <summary>
        /// Standard constructor for the class.
        /// </summary>
        [ToolboxItem(true)]
        public RibbonWindowClass()
        {
        }//Constructor - RibbonWindowClass
        #endregion

    }//Class - RibbonWindowClass
    #endregion
}//NameSpace
