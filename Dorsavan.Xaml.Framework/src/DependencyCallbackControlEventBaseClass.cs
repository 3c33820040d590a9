/*
 * Adds one boolean dependency property, ValueChanged, to a control base type, so the flag can take
 * part in WPF binding and styling.
 */
using System;
using System.Windows;
using Dorsavan.Xaml.ControlBase;

namespace Dorsavan.Xaml.Framework
{
    public class DependencyCallbackControlEventBaseClass : ControlDependencyObjectBaseClass
    {
        #region Dependency Properties
        /// <summary>
        /// The metadata default is false, so ValueChanged reads false until something sets it.
        /// </summary>
        public static readonly DependencyProperty ValueChangedProperty = DependencyProperty.Register("ValueChanged", typeof(Boolean), typeof(DependencyCallbackControlEventBaseClass), new PropertyMetadata(false));

        public Boolean ValueChanged
        {
            get { return (Boolean)this.GetValue(ValueChangedProperty); }
            set { this.SetValue(ValueChangedProperty, value); }
        }
        #endregion Dependency Properties

    }
}
