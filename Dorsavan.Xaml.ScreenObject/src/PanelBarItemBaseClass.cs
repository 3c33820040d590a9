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
    #region AddedClass - PanelBarItemClass

    /// <summary>
    /// Abstract panel bar item base; both constructors are empty, so all behaviour comes from
    /// ControlPanelBarItemBaseClass.
    /// </summary>
    public abstract class PanelBarItemBaseClass : Dorsavan.Xaml.ControlBase.ControlPanelBarItemBaseClass
    {
        #region Constructor Section


        /// <summary>
        /// Runs when the class for the type is instanciated whether by code or by the VS compiler if the 
        /// class is used in designer.
        /// </summary>
        [ToolboxItem(false)]
        static PanelBarItemBaseClass()
        {

        }//Constructor - PanelBarItemBaseClass

        /// <summary>
        /// Standard constructor for the class
        /// </summary>
        [ToolboxItem(false)]
        public PanelBarItemBaseClass()
        {
        }//Constructor - PanelBarItemBaseClass
        #endregion


    }//Class - PanelBarItemBaseClass
    #endregion
}//NameSpace
