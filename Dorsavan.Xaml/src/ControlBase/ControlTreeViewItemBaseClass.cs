/*
 * Adds to RadTreeViewItem a SetSQLStatement event, which the public virtual OnSetSQLStatement
 * raises with this item as sender when it has subscribers.
 */
using System;
using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlTreeViewItemBaseClass : RadTreeViewItem
    {
        public event EventHandler SetSQLStatement;

        public virtual void OnSetSQLStatement(EventArgs e)
        {
            if (SetSQLStatement != null)
                SetSQLStatement.Invoke(this, e);
        }
    }

}
