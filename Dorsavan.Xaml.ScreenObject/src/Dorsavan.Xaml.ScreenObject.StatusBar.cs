/*
 * Defines status bar and status bar panel controls, each as a toolbox-visible concrete class over
 * an abstract base. Each base holds a status-text display flag and a text string and copies text
 * from status-text change events into its tooltip.
 */
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Dorsavan.Xaml.ControlBase;
using Dorsavan.Xaml.Global;
namespace Dorsavan.Xaml.ScreenObject
{
    public class StatusBarPanelClass : StatusBarPanelBaseClass
    {
        [ToolboxItem(true)]
        public StatusBarPanelClass()
        {
        }
    }
    public abstract class StatusBarPanelBaseClass : ControlStatusBarPanelBaseClass
    {
        private bool isTextDisplayed;
        public bool PropIsStatusTextDisplayed
        {
            get => isTextDisplayed;
            set => isTextDisplayed = value;
        }
        /// <summary>
        /// Starts as an empty string rather than null, so reading PropStatusBarText before any
        /// assignment gives "".
        /// </summary>
        private string sStatusText = "";
        public string PropStatusBarText
        {
            get => sStatusText;
            set => sStatusText = value;
        }
        [ToolboxItem(false)]
        public StatusBarPanelBaseClass()
        {
        }
        /// <summary>
        /// Copies the event's text into the tooltip only. PropStatusBarText and
        /// PropIsStatusTextDisplayed keep their values, so anything showing them must set them
        /// separately.
        /// </summary>
        public virtual void OnStatusTextChanged(object sender, StatusTextChangedEventArgs e)
        {
            ToolTip = e.PropText;
        }
    }
    public class StatusBarClass : StatusBarBaseClass
    {
        [ToolboxItem(true)]
        public StatusBarClass()
        {
        }
    }
    public abstract class StatusBarBaseClass : ControlStatusBarBaseClass
    {
        private bool isStatusTextDisplayed;
        public bool PropIsStatusTextDisplayed
        {
            get => isStatusTextDisplayed;
            set => isStatusTextDisplayed = value;
        }
        private string sStatusText = "";
        public string PropStatusBarText
        {
            get => sStatusText;
            set => sStatusText = value;
        }
        [ToolboxItem(false)]
        public StatusBarBaseClass()
        {
        }
        /// <summary>
        /// Same behaviour as the panel's handler: the new text reaches the tooltip and nothing
        /// else.
        /// </summary>
        public virtual void OnStatusTextChanged(object sender, StatusTextChangedEventArgs e)
        {
            ToolTip = e.PropText;
        }
    }
}
