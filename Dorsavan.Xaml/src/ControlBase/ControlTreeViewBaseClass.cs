/*
 * Adds to RadTreeView a SetSQLStatement event, raised through the public virtual OnSetSQLStatement
 * only when it has subscribers.
 */
using System;
using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlTreeViewBaseClass : RadTreeView
    {
        public event EventHandler SetSQLStatement;

        public virtual void OnSetSQLStatement(EventArgs e)
        {
            if (SetSQLStatement != null)
                SetSQLStatement.Invoke(this, e);
        }
    }

}
