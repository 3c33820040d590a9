/*
 * Displays a label with an optional required marker, backed by a view model built when the control
 * loads. Designer-set values PropLabelText and PropIsRequired are plain fields, so they must be
 * set before Loaded. On Loaded, the control copies the text into a new view model, makes it the
 * DataContext, then has it decide the marker's visibility.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using Dorsavan.Xaml.ScreenObject;

namespace Dorsavan.Xaml.UserControl
{
    public partial class LabelControlClass : UserControlClass, IDisposable
    {
        private LabelControlViewModel viewModel;

        private bool isRequired = false;
        [Browsable(true)]
        [Category("Behavior")]
        [Description("Indicate whether the text box is required.")]
        [DefaultValue("")]
        public bool PropIsRequired
        {
            get => isRequired;
            set => isRequired = value;
        }

        private string sLabelText;
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("The label text.")]
        [System.ComponentModel.DefaultValue("")]
        public string PropLabelText
        {
            get => sLabelText;
            set => sLabelText = value;
        }

        public LabelControlClass() : base()
        {
            InitializeComponent();
            // Setup waits for Loaded rather than the constructor so that property values assigned
            // in XAML are already in place.
            this.Loaded += LabelControlClass_Loaded;
        }

        protected void LabelControlClass_Loaded(object sender, RoutedEventArgs e)
        {
            // Each Loaded event builds a fresh view model, replacing any earlier one along with
            // its values.
            viewModel = new LabelControlViewModel(this);
            DataContext = viewModel;
            // Copied once; later changes to PropLabelText do not reach the view model.
            viewModel.LabelText = PropLabelText;
            // Reads PropIsRequired back from this control to set the marker's visibility.
            viewModel.LabelControlViewModelClass_Loaded();
        }
        public void Dispose()
        {
        }
    }
}
