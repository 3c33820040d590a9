/*
 * Abstract Control base that declares three events, LoadComplete, PostLoad and StatusTextChanged.
 * Each event has a protected virtual On… method that raises it only when a handler is attached.
 * Derived classes decide when and in what order to call these methods. StatusTextChanged and
 * PostLoad pass this control as sender. LoadComplete handlers get only the EventArgs.
 */
using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Threading;

using Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlCustomControlBaseClass : System.Windows.Controls.Control
    {
        public delegate void ControlPageCallbackDelegate(Control ctl);
        /// <summary>
        /// Carries no sender, so a LoadComplete handler cannot tell which control finished loading
        /// from its arguments alone.
        /// </summary>
        public delegate void LoadCompleteEventHandler(EventArgs e);
        public delegate void StatusTextChangedEventHandler(object sender, StatusTextChangedEventArgs e);

        public ControlCustomControlBaseClass() : base() { }

        public event LoadCompleteEventHandler LoadComplete;
        public event EventHandler PostLoad;
        public event StatusTextChangedEventHandler StatusTextChanged;

        //--------------------------------------------------------------------------------
        // On StatusTextChanged 
        //
        // This procedure raises the StatusTextChanged event.
        //
        // Parameters
        //     e          - Event Arguments
        //--------------------------------------------------------------------------------
        protected virtual void OnStatusTextChanged(StatusTextChangedEventArgs e)
        {
            if (StatusTextChanged != null)
            {
                // Raising StatusTextChanged passes the caller's text arguments through untouched.
                StatusTextChanged(this, e);
            }
        }

        //--------------------------------------------------------------------------------
        // On Load Complete 
        //
        // This procedure raises the LoadComplete event.
        //
        //--------------------------------------------------------------------------------
        protected virtual void OnLoadComplete(EventArgs e)
        {
            if (LoadComplete != null)
            {
                // Invoked with only e, matching the sender-less LoadCompleteEventHandler
                // signature.
                LoadComplete(e);
            }
        }

        //--------------------------------------------------------------------------------
        // On Post Load Complete 
        //
        // This procedure raises the PostLoad event.
        //
        // Parameters
        //     sender     - Sender.
        //     e          - Event Arguments. 
        //--------------------------------------------------------------------------------
        protected virtual void OnPostLoad(object sender, EventArgs e)
        {
            // Overrides should call the base method, or PostLoad handlers will not run.
            if (PostLoad != null)
            {
                // The sender parameter is ignored: handlers always receive this control, whatever
                // object was passed in.
                PostLoad(this, e);
            }
        }
    }
}
