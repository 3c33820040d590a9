using System.Windows;
using System.Windows.Controls;
using global::Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.ControlBase
{
    /// <summary>
    /// Extends RadioButton with an IsObjectValueChanged dependency property, default false, and an
    /// ObjectValueChanged event. Neither is driven by the class itself: checking the button does
    /// not set the flag or raise the event. Callers use the public setter and the public virtual
    /// OnObjectValueChanged, which forwards to handlers only when one is attached.
    /// </summary>
    public abstract class ControlRadioButtonBaseClass : RadioButton
    {
        public static readonly DependencyProperty IsObjectValueChangedProperty = DependencyProperty.Register("IsObjectValueChanged", typeof(bool), typeof(ControlRadioButtonBaseClass), new PropertyMetadata(false));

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
