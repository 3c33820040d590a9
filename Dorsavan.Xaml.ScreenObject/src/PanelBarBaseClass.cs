using System.Windows;

using System.Windows.Controls;
using System.Windows.Markup;
using System.Windows.Controls.Primitives;

using System.ComponentModel;

using Telerik.Windows.Controls;

using Dorsavan.Global;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.Storage;

namespace Dorsavan.Xaml.ScreenObject
{
    #region AddedClass - PanelBarClass

    /// <summary>
    /// Abstract panel bar base with empty constructors; behaviour comes from
    /// ControlPanelBarBaseClass.
    /// </summary>
    public abstract class PanelBarBaseClass : Dorsavan.Xaml.ControlBase.ControlPanelBarBaseClass
    {
        #region Constructor Section

        /// <summary>
        /// Runs when the class for the type is instanciated whether by code or by the VS compiler if the 
        /// class is used in designer.
        /// </summary>
        [ToolboxItem(false)]
        static PanelBarBaseClass()
        {

        }//Constructor - PanelBarBaseClass

        /// <summary>
        /// Standard constructor for the class
        /// </summary>
        [ToolboxItem(false)]
        public PanelBarBaseClass()
        {
        }//Constructor - PanelBarBaseClass
        #endregion


    }//Class - PanelBarBaseClass
    #endregion
}//NameSpace
