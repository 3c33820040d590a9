/*
 * Holds the label's bindable state as dependency properties: its text and whether the required
 * marker shows. The owning control passes itself in, sets LabelText, then calls
 * LabelControlViewModelClass_Loaded. That method reads the control's required flag and maps it to
 * a Visibility value.
 */
using System.Windows;
using Dorsavan.Xaml.Framework;

namespace Dorsavan.Xaml.UserControl
{
    public class LabelControlViewModel : DependencyObjectClass
    {
        /// <summary>
        /// Defaults to empty, but the control overwrites it on Loaded with PropLabelText, which may
        /// be null.
        /// </summary>
        public static readonly DependencyProperty LabelTextProperty =
            DependencyProperty.Register("LabelText", typeof(string), typeof(LabelControlViewModel), new PropertyMetadata(""));
        public string LabelText
        {
            get => (string)GetValue(LabelTextProperty);
            set => SetValue(LabelTextProperty, value);
        }

        /// <summary>
        /// Starts Collapsed, so the marker stays hidden until the Loaded step evaluates the
        /// required flag.
        /// </summary>
        public static readonly DependencyProperty LabelRequiredVisibleProperty =
            DependencyProperty.Register("LabelRequiredVisible", typeof(Visibility), typeof(LabelControlViewModel), new PropertyMetadata(Visibility.Collapsed));
        public Visibility LabelRequiredVisible
        {
            get => (Visibility)GetValue(LabelRequiredVisibleProperty);
            set => SetValue(LabelRequiredVisibleProperty, value);
        }

        private readonly LabelControlClass _labelControlClass;
        public LabelControlViewModel(LabelControlClass pLabelControlClass) : base()
        {
            _labelControlClass = pLabelControlClass;
            // Keeps the creating thread's Dispatcher in the inherited field.
            _currentDispatcher = Dispatcher;
        }
        public void LabelControlViewModelClass_Loaded()
        {
            // Checked only when this method runs; toggling PropIsRequired afterwards leaves the
            // visibility unchanged until the next Loaded.
            if(_labelControlClass.PropIsRequired)
            {
                LabelRequiredVisible = Visibility.Visible;
            }
            else
            {
                LabelRequiredVisible = Visibility.Collapsed;
            }
        }
    }

}
