/*
 * Abstract Telerik RadDatePicker base that adds an ObjectValueChanged event and an
 * IsObjectValueChanged bool dependency property, which defaults to false. The event is raised
 * through the public virtual OnObjectValueChanged. The property is not updated automatically when
 * the picker's date changes or when the event fires.
 */
using System;
using System.Windows;
using Telerik.Windows.Controls;

using Dorsavan.Xaml.Global;

namespace Dorsavan.Xaml.ControlBase
{
    public abstract class ControlDatePickerBaseClass : RadDatePicker
    {
        public delegate void ObjectValueChangedEventHandler(object sender, ObjectValueChangedEventArgs e);
        public event ObjectValueChangedEventHandler ObjectValueChanged;
        //------------------------------------
        public static readonly DependencyProperty IsObjectValueChangedProperty = DependencyProperty.Register("IsObjectValueChanged", typeof(bool), typeof(ControlDatePickerBaseClass), new PropertyMetadata(false));
        /// <summary>
        /// Wraps the dependency property, so bound or styled values are stored and read through the
        /// property system.
        /// </summary>
        public bool IsObjectValueChanged
        {
            get { return (bool)GetValue(IsObjectValueChangedProperty); }
            set { SetValue(IsObjectValueChangedProperty, value); }
        }

        //
        // Routines:
        //

        //-----------------------------------------------------------------------------
        // Object Value Changed Event Handler
        //-----------------------------------------------------------------------------
        public virtual void OnObjectValueChanged(ObjectValueChangedEventArgs e)
        {
            // Skips raising when no handler is subscribed, so the call is always safe to make.
            if (ObjectValueChanged != null)
            {
                // Sender is this picker, regardless of who invoked the method.
                ObjectValueChanged(this, e);
            }
        }

        protected ControlDatePickerBaseClass()
            : base()
        {
        }
    }
}
