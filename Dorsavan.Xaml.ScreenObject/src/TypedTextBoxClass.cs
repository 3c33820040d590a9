using System;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Input;

namespace Dorsavan.Xaml.ScreenObject
{
    /// <summary>
    /// A fully functional and ready to use typed text box.
    /// </summary>
    public class TypedTextBoxClass : TypedTextBoxBaseClass
    {
        /// <summary>
        /// Typed text box constructor.
        /// </summary>
        [System.ComponentModel.ToolboxItem(true)]
        public TypedTextBoxClass()
        {
        }
    }

    /// <summary>
    /// A text box that can be limited to a data type ("Integer" or "SmallInteger").  This is not a fully functional class, you need to inherit from it.
    /// </summary>
    public abstract class TypedTextBoxBaseClass : TextBoxClass
    {

        #region "Declarations"

        private Dorsavan.Global.DataValidationClass dataValidationClass = new Dorsavan.Global.DataValidationClass();

        /// <summary>
        /// FrameworkPropertyMetaData and DependencyPropertyRegister for the PropTyped.
        /// </summary>
        public static DependencyProperty TypedProperty;

        #endregion

        #region "Constructors and Events"

        /// <summary>
        ///  Static Constructor for the Type Control Class
        /// </summary>
        [System.ComponentModel.ToolboxItem(false)]
        static TypedTextBoxBaseClass()
        {
            // Registered under the same name as the PropTyped wrapper so XAML and bindings resolve
            // to it. No metadata is given, so the value is null until set.
            TypedProperty = DependencyProperty.Register("PropTyped", typeof(string), typeof(TypedTextBoxBaseClass));
            FrameworkPropertyMetadata fpmType = new FrameworkPropertyMetadata();
            TextProperty.OverrideMetadata(typeof(TypedTextBoxBaseClass), fpmType);
        }

        /// <summary>
        /// Handles the Preview Text Input Event.
        /// </summary>
        /// <param name="textCompositionEventArgs">the event arguments.</param>
        protected override void OnPreviewTextInput(TextCompositionEventArgs textCompositionEventArgs)
        {
            // The match is exact and case-sensitive. Null or any other value lets all input
            // through unfiltered.
            switch (PropTyped)
            {
                case "Integer":
                    // Rejected text is marked Handled so the text box does not insert it.
                    if (dataValidationClass.ValidateInteger(textCompositionEventArgs.Text))
                        Convert.ToInt32(textCompositionEventArgs.Text);
                    else
                        textCompositionEventArgs.Handled = true;
                    break;
                // Small integers pass the same check as integers; only the conversion that follows
                // differs.
                case "SmallInteger":
                    if (dataValidationClass.ValidateInteger(textCompositionEventArgs.Text))
                        Convert.ToInt16(textCompositionEventArgs.Text);
                    else
                        textCompositionEventArgs.Handled = true;
                    break;
            }
            // Called for every type, including when the input was rejected above.
            base.OnPreviewTextInput(textCompositionEventArgs);
        }

        #endregion

        #region "Properties"

        /// <summary>Gets and sets the type of the data.</summary>
        [System.ComponentModel.Browsable(true)]
        [System.ComponentModel.Category("Behavior")]
        [System.ComponentModel.Description("This is the type of data.")]
        [System.ComponentModel.DefaultValue("None")]
        [System.ComponentModel.TypeConverter(typeof(Dorsavan.Xaml.TypeConverter.TypeConverterTypedClass))]
        public string PropTyped
        {
            get { return ((string)(GetValue(TypedProperty))); }
            set { SetValue(TypedProperty, value); }
        }

        #endregion

    }
}
