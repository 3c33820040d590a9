using System.Windows;
using System.Windows.Controls;
using global::Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// Extends TextBox with a bindable IsObjectValueChanged flag, default false, and an
    /// ObjectValueChanged event. Typing does not set the flag or raise the event here; both are
    /// driven from outside through the public setter and the public virtual OnObjectValueChanged.
    /// OnObjectValueChanged passes this text box as sender and does nothing when no handler is
    /// attached.
    /// </summary>
    public abstract class ControlTextBoxBaseClass : TextBox
    {
        public static readonly DependencyProperty IsObjectValueChangedProperty = DependencyProperty.Register("IsObjectValueChanged", typeof(bool), typeof(ControlTextBoxBaseClass), new PropertyMetadata(false));

        public bool IsObjectValueChanged
        {
            get { return (bool)GetValue(IsObjectValueChangedProperty); }
            set { SetValue(IsObjectValueChangedProperty, value); }
        }

        public event ObjectValueChangedEventHandler ObjectValueChanged;
        public delegate void ObjectValueChangedEventHandler(object sender, ObjectValueChangedEventArgs e);

        public virtual void OnObjectValueChanged(ObjectValueChangedEventArgs e)
        {
            if (ObjectValueChanged != null)
                ObjectValueChanged.Invoke(this, e);
        }
    }
}
