using System;
using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// ControlPanelBarItemBaseClass.
    /// </summary>
    /// <remarks>This class will extend the PanelBarItem.</remarks>
    public abstract class ControlPanelBarItemBaseClass : RadPanelBarItem
    {
        #region Events
        /// <summary>
        /// The SetSQLStatements Event.
        /// </summary>
        /// <remarks>This event will set the SQLStatement Property in the Repository Class.</remarks>
        public event EventHandler SetSQLStatement;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ControlPanelBarItemBaseClass class.
        /// </summary>
        /// <remarks>This is an abstract class that must be implemented.</remarks>
        protected ControlPanelBarItemBaseClass()
        {
        }
        #endregion

        #region Event Methods
        /// <summary>
        /// The SetSQLStatement Event Method.
        /// </summary>
        /// <param name="e">The Event Arguments.</param>
        public virtual void OnSetSQLStatement(EventArgs e)
        {
            // Public so outside code can trigger the statement update for this item; this panel
            // bar item is always the sender and nothing happens if no handler is attached.
            SetSQLStatement?.Invoke(this, e);
        }
        #endregion
    }
}
