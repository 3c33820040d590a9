/*
 * Adds to ListView a dependency-property flag IsObjectValueChanged, false by default, and an
 * ObjectValueChanged event. Raising the event through the public virtual OnObjectValueChanged
 * passes this list view as sender, skips the call when no handler is attached, and leaves the flag
 * as it was; the flag changes only when a caller or binding sets it.
 */
using System.Windows;
using System.Windows.Controls;
using global::Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlListViewBaseClass : ListView
    {
        public static readonly DependencyProperty IsObjectValueChangedProperty = DependencyProperty.Register("IsObjectValueChanged", typeof(bool), typeof(ControlListViewBaseClass), new PropertyMetadata(false));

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
