/*
 * Extends Telerik's RadNumericUpDown with an IsObjectValueChanged dependency property, default
 * false, and an ObjectValueChanged event. Nothing in the class writes the flag or raises the event
 * on its own; outside code uses the public setter and the public OnObjectValueChanged, which calls
 * handlers with this control as sender only when at least one is attached.
 */
using System.Windows;
using Telerik.Windows.Controls;
using global::Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlNumericUpDownBaseClass : RadNumericUpDown
    {
        public static readonly DependencyProperty IsObjectValueChangedProperty = DependencyProperty.Register("IsObjectValueChanged", typeof(bool), typeof(ControlNumericUpDownBaseClass), new PropertyMetadata(false));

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
