/*
 * Extends ListBox with a bindable IsObjectValueChanged flag, default false, and an
 * ObjectValueChanged event. The class itself neither sets the flag nor raises the event; both are
 * driven from outside through the public setter and the public OnObjectValueChanged.
 * OnObjectValueChanged invokes handlers with this list box as sender and does nothing when none
 * are attached.
 */
using System.Windows;
using System.Windows.Controls;
using global::Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlListBoxBaseClass : ListBox
    {
        public static readonly DependencyProperty IsObjectValueChangedProperty = DependencyProperty.Register("IsObjectValueChanged", typeof(bool), typeof(ControlListBoxBaseClass), new PropertyMetadata(false));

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
