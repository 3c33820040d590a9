using System;
using System.Windows;
using Dorsavan.Xaml.Global;
using Telerik.Windows.Controls;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// ControlRibbonWindowBaseClass.
    /// </summary>
    /// <remarks>This class will extend the RadRibbonWindow class.</remarks> 
    public abstract class ControlRibbonWindowBaseClass : RadRibbonWindow
    {
        #region Delegates
        /// <summary>
        /// ControlFormCallbackDelegate.
        /// </summary>
        /// <param name="ctl">The Control.</param>
        public delegate void ControlFormCallbackDelegate(System.Windows.Controls.Control ctl);

        /// <summary>
        /// ControlObjectCallbackDelegate.
        /// </summary>
        /// <param name="ctl">The Control.</param>
        public delegate void ControlObjectCallbackDelegate(System.Windows.Controls.Control ctl);

        /// <summary>
        /// ControlPageCallbackDelegate.
        /// </summary>
        /// <param name="ctl">The Control</param>
        public delegate void ControlPageCallbackDelegate(System.Windows.Controls.Control ctl);

        /// <summary>
        /// EnableDisableChangedEventHandler.
        /// </summary>
        /// <param name="sender">The Sender</param>
        /// <param name="e">The Event Arguments</param>
        public delegate void EnableDisableChangedEventHandler(object sender, EnableDisableChangedEventArgs e);

        /// <summary>
        /// GetChangeFlagEventHandler.
        /// </summary>
        /// <param name="sender">The Sender</param>
        /// <param name="e">The Event Arguments</param>
        public delegate void GetChangeFlagEventHandler(object sender, System.EventArgs e);

        /// <summary>
        /// IgnoreChangeEventHandler.
        /// </summary>
        /// <param name="sender">The Page Name</param>
        /// <param name="e">The Event Arguments</param>
        public delegate void IgnoreChangeEventHandler(object sender, IgnoreChangeEventArgs e);

        /// <summary>
        /// LoadCompleteEventHandler.
        /// </summary>
        /// <param name="e">The Event Arguments</param>
        public delegate void LoadCompleteEventHandler(IgnoreChangeEventArgs e);

        /// <summary>
        /// ModeStatusTextChangedEventHandler.
        /// </summary>
        /// <param name="sender">The Sender.</param>
        /// <param name="e">The Event Arguments.</param>
        public delegate void ModeStatusTextChangedEventHandler(object sender, ModeStatusTextChangedEventArgs e);

        /// <summary>
        /// ObjectValueChangedEventHandler.
        /// </summary>
        /// <param name="sender">The Sender</param>
        /// <param name="e">The Event Arguments</param>
        public delegate void ObjectValueChangedEventHandler(object sender, ObjectValueChangedEventArgs e);

        /// <summary>
        /// SetChangeFlagEventHandler.
        /// </summary>
        /// <param name="sender">The Sender</param>
        /// <param name="e">The Event Arguments</param>
        public delegate void SetChangeFlagEventHandler(object sender, SetChangeFlagEventArgs e);

        /// <summary>
        /// SetValidationEventHandler.
        /// </summary>
        /// <param name="sender">The Sender</param>
        /// <param name="e">The Event Arguments</param>
        public delegate void SetValidationEventHandler(object sender, SetValidationEventArgs e);

        /// <summary>
        /// StatusTextChangedEventHandler.
        /// </summary>
        /// <param name="sender">The sender</param>
        /// <param name="e">The Event Arguments</param>
        public delegate void StatusTextChangedEventHandler(object sender, StatusTextChangedEventArgs e);
        #endregion

        #region Events
        /// <summary>
        /// EnableDisableChanged event.
        /// </summary>
        public event EnableDisableChangedEventHandler EnableDisableChanged;

        /// <summary>
        /// GetChangeFlag event.
        /// </summary>
        public event GetChangeFlagEventHandler GetChangeFlag;

        /// <summary>
        /// IgnoreChange event.
        /// </summary>
        public event IgnoreChangeEventHandler IgnoreChange;

        /// <summary>
        /// IsObjectValueChanged dependency property.
        /// </summary>
        public static readonly DependencyProperty IsObjectValueChangedProperty
                = DependencyProperty.Register(
                        nameof(IsObjectValueChanged),
                        typeof(bool),
                        typeof(ControlRibbonWindowBaseClass),
                        new PropertyMetadata(false));

        /// <summary>
        /// KeyUp event.
        /// </summary>
        public static readonly RoutedEvent KeyUp;

        /// <summary>
        /// LoadComplete event.
        /// </summary>
        public event LoadCompleteEventHandler LoadComplete;

        /// <summary>
        /// ModeStatusTextChanged event.
        /// </summary>
        public event ModeStatusTextChangedEventHandler ModeStatusTextChanged;

        /// <summary>
        /// ObjectValueChanged event.
        /// </summary>
        public event ObjectValueChangedEventHandler ObjectValueChanged;

        /// <summary>
        /// PostLoad event.
        /// </summary>
        public event EventHandler PostLoad;

        /// <summary>
        /// SetChangeFlag event.
        /// </summary>
        public event SetChangeFlagEventHandler SetChangeFlag;

        /// <summary>
        /// SetValidation event.
        /// </summary>
        public event SetValidationEventHandler SetValidation;

        /// <summary>
        /// StatusTextChanged event.
        /// </summary>
        public event StatusTextChangedEventHandler StatusTextChanged;
        #endregion

        #region Constructors
        /// <summary>
        /// Initializes a new instance of the ControlRibbonWindowBaseClass class.
        /// </summary>
        public ControlRibbonWindowBaseClass()
        {
        }
        #endregion

        #region Properties
        /// <summary>
        /// IsObjectValueChanged property.
        /// </summary>
        public bool IsObjectValueChanged
        {
            // The cast relies on the bool registration with a false default; this property belongs
            // to the window and is separate from the one on ControlDependencyObjectBaseClass.
            get => (bool)GetValue(IsObjectValueChangedProperty);
            // The window flag stays true after OnKeyUp until code assigns false.
            set => SetValue(IsObjectValueChangedProperty, value);
        }
        #endregion

        #region Event Methods
        /// <summary>
        /// KeyUp Event Method.
        /// </summary>
        /// <param name="sender">The Sender</param>
        /// <param name="e">The Event Arguments</param>
        protected virtual void OnKeyUp(object sender, RoutedEventArgs e)
        {
            // Any key release marks the window as changed, even keys that edit nothing. The static
            // KeyUp field is never assigned, so this runs only if a derived window attaches it as
            // a handler.
            IsObjectValueChanged = true;
        }

        /// <summary>
        /// ModeStatusTextChanged Event Method.
        /// </summary>
        /// <param name="e">The Event Arguments</param>
        protected virtual void OnModeStatusTextChanged(ModeStatusTextChangedEventArgs e)
        {
            // Raised with the window as sender; with no subscribers the call does nothing.
            ModeStatusTextChanged?.Invoke(this, e);
        }

        /// <summary>
        /// StatusTextChanged Event Method.
        /// </summary>
        /// <param name="e">The Event Arguments.</param>
        protected virtual void OnStatusTextChanged(StatusTextChangedEventArgs e)
        {
            // Unlike the dependency-object version, this raiser takes no sender and always passes
            // the window.
            StatusTextChanged?.Invoke(this, e);
        }

        /// <summary>
        /// LoadComplete Event Method.
        /// </summary>
        /// <param name="e">The Event Arguments.</param>
        protected virtual void OnLoadComplete(IgnoreChangeEventArgs e)
        {
            // LoadComplete handlers get no sender, only the arguments, so a handler serving
            // several windows cannot tell which one finished loading. The delegate takes
            // IgnoreChangeEventArgs, unlike the EventArgs form on
            // ControlDependencyObjectBaseClass.
            LoadComplete?.Invoke(e);
        }

        /// <summary>
        /// PostLoad Event Method.
        /// </summary>
        /// <param name="sender">The Sender.</param>
        /// <param name="e">The Event Arguments.</param>
        protected virtual void OnPostLoad(object sender, EventArgs e)
        {
            // The sender parameter is ignored and the window is always passed, so this can be
            // attached as a Loaded-style handler while still reporting the window.
            PostLoad?.Invoke(this, e);
        }

        /// <summary>
        /// EnableDisableChanged Event Method.
        /// </summary>
        /// <param name="e">The Event Arguments.</param>
        protected virtual void OnEnableDisableChanged(EnableDisableChangedEventArgs e)
        {
            // Raised with the window as sender; with no subscribers the call does nothing.
            EnableDisableChanged?.Invoke(this, e);
        }

        /// <summary>
        /// IgnoreChange Event Method.
        /// </summary>
        /// <param name="e">The Event Arguments.</param>
        protected virtual void OnIgnoreChange(IgnoreChangeEventArgs e)
        {
            // Raised with the window as sender; with no subscribers the call does nothing.
            IgnoreChange?.Invoke(this, e);
        }

        /// <summary>
        /// GetChangeFlag Event Method.
        /// </summary>
        /// <param name="e">The Event Arguments.</param>
        protected virtual void OnGetChangeFlag(System.EventArgs e)
        {
            // Plain EventArgs leaves handlers nowhere to return the flag through the arguments.
            GetChangeFlag?.Invoke(this, e);
        }

        /// <summary>
        /// SetChangeFlag Event Method.
        /// </summary>
        /// <param name="e">The Event Arguments.</param>
        protected virtual void OnSetChangeFlag(SetChangeFlagEventArgs e)
        {
            // Raised with the window as sender; with no subscribers the call does nothing.
            SetChangeFlag?.Invoke(this, e);
        }

        /// <summary>
        /// SetValidation Event Method.
        /// </summary>
        /// <param name="e">The Event Arguments.</param>
        protected virtual void OnSetValidation(SetValidationEventArgs e)
        {
            // Raised with the window as sender; with no subscribers the call does nothing.
            SetValidation?.Invoke(this, e);
        }

        /// <summary>
        /// ObjectValueChanged Event Method.
        /// </summary>
        /// <param name="e">The Event Arguments</param>
        public virtual void OnObjectValueChanged(ObjectValueChangedEventArgs e)
        {
            // Public so outside code can raise it for the window; it does not update
            // IsObjectValueChanged.
            ObjectValueChanged?.Invoke(this, e);
        }
        #endregion
    }
}
