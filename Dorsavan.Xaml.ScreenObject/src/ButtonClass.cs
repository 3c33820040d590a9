/*
 * Provides a WPF button base whose toolbar mode gives hover, pressed and dimmed-when-disabled
 * looks, plus a tooltip built from explicit text or from a title. The constructor records the
 * starting brushes and hooks Loaded. OnLoaded records the brushes again, sets the tooltip, fills
 * any null BorderColor, BackgroundColor or BackgroundPressedColor with black, light yellow or
 * light grey, then hooks IsEnabledChanged. The mouse overrides then swap Background and
 * BorderBrush between those colours and the recorded defaults. Every visual change is gated on
 * IsToolbarButton, which defaults to true, while the close, save, yield and status-bar values are
 * only stored here for other code to read.
 */
using System;
using System.ComponentModel;
using System.Windows;
using System.Windows.Controls;
using System.Windows.Controls.Primitives;
using System.Windows.Media;

namespace Dorsavan.Xaml.ScreenObject
{
    /// <summary>
    /// Concrete button with no members of its own, so all behaviour comes from ButtonBaseClass.
    /// </summary>
    public class ButtonClass : ButtonBaseClass
    {
        [ToolboxItem(true)]
        public ButtonClass()
        {
        }
    }

    /// <summary>
    /// Abstract base holding the toolbar colouring and tooltip logic shared by buttons.
    /// </summary>
    public abstract class ButtonBaseClass : Dorsavan.Xaml.ControlBase.ControlButtonBaseClass
    {
        /// <summary>
        /// Used only to add an indefinite-article prefix to the lowercased title in the generated
        /// tooltip.
        /// </summary>
        Dorsavan.Xaml.Global.GlobalMethodClass globalMethod = new Dorsavan.Xaml.Global.GlobalMethodClass();

        ToolTip toolTip = new ToolTip();
        /// <summary>
        /// Backing fields for plain CLR properties, so these values cannot be bound or styled like
        /// the dependency properties below.
        /// </summary>
        string sStatusBarText = "", sStatusBarTextDefault = "", sToolTipBackup = "";
        bool isClose, isSave, isYield;

        /// <summary>
        /// Replaced with new coloured brushes in OnLoaded, and only when IsToolbarButton is true.
        /// </summary>
        SolidColorBrush scbBorder = new SolidColorBrush(), scbBackground = new SolidColorBrush(), scbBackgroundPressed = new SolidColorBrush();
        /// <summary>
        /// The brushes restored on mouse leave and button up, recorded in the constructor and again
        /// in OnLoaded.
        /// </summary>
        Brush BackgroundColorDefault, BorderColorDefault;

        /// <summary>
        /// Read in the constructor, before XAML or style values apply, so they hold the framework
        /// defaults (NaN unless set earlier).
        /// </summary>
        double HeightDefault, WidthDefault;
        System.Windows.Media.Color colLightYellow;

        /// <summary>
        /// Plain flag with a designer type converter; nothing in this class acts on it.
        /// </summary>
        [Browsable(true), Category("Object"), Description("Determine whether the button closes the window."), DefaultValue("")]
        [System.ComponentModel.TypeConverter(typeof(Dorsavan.Xaml.TypeConverter.TypeConverterBooleanClass))]
        public bool PropIsClose
        {
            get { return isClose; }
            set { isClose = value; }
        }

        [Browsable(true), Category("Object"), Description("Determine whether the button saves details on the screen."), DefaultValue("")]
        [System.ComponentModel.TypeConverter(typeof(Dorsavan.Xaml.TypeConverter.TypeConverterBooleanClass))]
        public bool PropIsSave
        {
            get { return isSave; }
            set { isSave = value; }
        }

        [Browsable(true), Category("Object"), Description("Determine whether the button closes the window."), DefaultValue("")]
        [System.ComponentModel.TypeConverter(typeof(Dorsavan.Xaml.TypeConverter.TypeConverterBooleanClass))]
        public bool PropIsYield
        {
            get { return isYield; }
            set { isYield = value; }
        }

        [Browsable(true), Category("Behavior"), Description("StatusBar text."), DefaultValue("")]
        public string PropStatusBarText
        {
            get { return sStatusBarText; }
            set { sStatusBarText = value; }
        }

        [Browsable(true), Category("Behavior"), Description("StatusBar default text."), DefaultValue("")]
        public string PropStatusBarTextDefault
        {
            get { return sStatusBarTextDefault; }
            set { sStatusBarTextDefault = value; }
        }

        [Browsable(false)]
        public string PropToolTipBackup
        {
            get { return sToolTipBackup; }
            set { sToolTipBackup = value; }
        }

        /// <summary>
        /// Used for the fallback tooltip text whenever PropToolTipText is null or empty.
        /// </summary>
        public static readonly DependencyProperty PropTitleProperty = DependencyProperty.Register("PropTitle", typeof(string), typeof(ButtonBaseClass), null);
        [Browsable(true), Category("General"), Description("Enter a description for this button - used in system messages and tooltips."), DefaultValue("")]
        public string PropTitle
        {
            get { return (string)GetValue(PropTitleProperty); }
            set { SetValue(PropTitleProperty, value); }
        }

        /// <summary>
        /// When not empty, this text is the tooltip as given and PropTitle is ignored for it.
        /// </summary>
        public static readonly DependencyProperty PropToolTipTextProperty = DependencyProperty.Register("PropToolTipText", typeof(string), typeof(ButtonBaseClass), null);
        [Browsable(true), Category("General"), Description("Enter a tooltip description for this button - only used when you want to override the default tooltip."), DefaultValue("")]
        public string PropToolTipText
        {
            get { return (string)GetValue(PropToolTipTextProperty); }
            set { SetValue(PropToolTipTextProperty, value); }
        }

        public static readonly DependencyProperty BackgroundImageProperty = DependencyProperty.Register("BackgroundImage", typeof(System.Windows.Media.ImageSource), typeof(ButtonBaseClass), null);
        public System.Windows.Media.ImageSource BackgroundImage
        {
            get { return (System.Windows.Media.ImageSource)GetValue(BackgroundImageProperty); }
            set { SetValue(BackgroundImageProperty, value); }
        }

        /// <summary>
        /// Hover background for toolbar buttons; null until OnLoaded fills it with light yellow,
        /// and a value set in XAML is kept.
        /// </summary>
        public static readonly DependencyProperty BackgroundColorProperty = DependencyProperty.Register("BackgroundColor", typeof(System.Windows.Media.Brush), typeof(ButtonBaseClass), null);
        public Brush BackgroundColor
        {
            get { return (Brush)GetValue(BackgroundColorProperty); }
            set { SetValue(BackgroundColorProperty, value); }
        }

        /// <summary>
        /// Background while the left button is held; filled with light grey in OnLoaded if still
        /// null.
        /// </summary>
        public static readonly DependencyProperty BackgroundPressedColorProperty = DependencyProperty.Register("BackgroundPressedColor", typeof(System.Windows.Media.Brush), typeof(ButtonBaseClass), null);
        public Brush BackgroundPressedColor
        {
            get { return (Brush)GetValue(BackgroundPressedColorProperty); }
            set { SetValue(BackgroundPressedColorProperty, value); }
        }

        /// <summary>
        /// Border for both hover and pressed states; filled with black in OnLoaded if still null.
        /// </summary>
        public static readonly DependencyProperty BorderColorProperty = DependencyProperty.Register("BorderColor", typeof(System.Windows.Media.Brush), typeof(ButtonBaseClass), null);
        public Brush BorderColor
        {
            get { return (Brush)GetValue(BorderColorProperty); }
            set { SetValue(BorderColorProperty, value); }
        }

        public static readonly DependencyProperty ButtonTextProperty = DependencyProperty.Register("ButtonText", typeof(string), typeof(ButtonBaseClass), null);
        [Browsable(true), Category("General"), Description("Enter the text that appears in the button."), DefaultValue("")]
        public string ButtonText
        {
            get { return (string)GetValue(ButtonTextProperty); }
            set { SetValue(ButtonTextProperty, value); }
        }

        /// <summary>
        /// Metadata default true means every button gets toolbar colouring and dimming unless this
        /// is set to false.
        /// </summary>
        public static readonly DependencyProperty IsToolbarButtonProperty = DependencyProperty.Register("IsToolbarButton",
          typeof(bool), typeof(ButtonBaseClass), new PropertyMetadata(true));
        [Browsable(false)]
        public bool IsToolbarButton
        {
            get { return (bool)GetValue(IsToolbarButtonProperty); }
            set { SetValue(IsToolbarButtonProperty, value); }
        }

        [ToolboxItem(false)]
        public ButtonBaseClass()
        {
            // The brushes are captured here and again in OnLoaded, once style and XAML values are
            // applied, so mouse-leave and button-up restore the applied Background and BorderBrush.
            BorderColorDefault = this.BorderBrush;
            BackgroundColorDefault = this.Background;

            // OnLoaded does the remaining setup, because brushes, title and tooltip text are not
            // yet set while the constructor runs.
            this.Loaded += new System.Windows.RoutedEventHandler(this.OnLoaded);

            HeightDefault = this.Height;
            WidthDefault = this.Width;

            toolTip.Width = double.NaN;

            // Tooltips open below the button instead of at the pointer.
            ToolTipService.SetPlacement(this, System.Windows.Controls.Primitives.PlacementMode.Bottom);
        }

        /// <summary>
        /// Method property setting when clicked on.
        /// </summary>
        public void OnClick(object sender, System.EventArgs e)
        {
        }

        /// <summary>
        /// Hooked only in OnLoaded, so enable changes made before the first Loaded do not alter
        /// opacity; for toolbar buttons, disabled means half opacity and enabled means full.
        /// </summary>
        void OnEnabledChanged(System.Object sender, System.Windows.DependencyPropertyChangedEventArgs e)
        {
            if (this.IsToolbarButton == true)
            {
                if (System.Convert.ToBoolean(e.NewValue) == true)
                {
                    this.Opacity = 1.0;
                }
                else
                {
                    this.Opacity = 0.5;
                }
            }
        }

        /// <summary>
        /// Method property setting when the object value is initialised.
        /// </summary>
        public virtual void OnInitializeValue(object sender, System.EventArgs e)
        {
            // Uses the same rule as OnLoaded: explicit tooltip text wins, otherwise "Please enter
            // a value for " plus the prefixed, lowercased title plus "."; if both are empty, the
            // existing tooltip is left alone.
            try
            {
                if (!string.IsNullOrEmpty(this.PropToolTipText))
                {
                    ToolTipService.SetToolTip(this, this.PropToolTipText);
                }
                else if (!string.IsNullOrEmpty(this.PropTitle))
                {
                    ToolTipService.SetToolTip(this, "Please enter a value for " + globalMethod.StringPrefixIndefiniteArticle(this.PropTitle.ToLower()) + ".");
                }

                // Keeps whatever tooltip is now set, including one set elsewhere; Convert.ToString
                // turns a null tooltip into an empty string.
                this.PropToolTipBackup = System.Convert.ToString(ToolTipService.GetToolTip(this));
            }
            catch (System.Exception Exc)
            {
                // Any exception while building the tooltip is caught and not rethrown, so the
                // caller carries on.
                string ErrorMessage = Exc.Message;
            }
        }

        /// <summary>
        /// Method property setting when the screen load event is fired.
        /// </summary>
        public void OnLoaded(object sender, System.EventArgs e)
        {
            // While the pointer is over the button, Background may already be the hover brush from
            // OnMouseEnter, and recording it would make leaving keep the hover colour.
            if (!this.IsMouseOver)
            {
                BorderColorDefault = this.BorderBrush;
                BackgroundColorDefault = this.Background;
            }

            #region Tooltip
            try
            {
                if (!string.IsNullOrEmpty(this.PropToolTipText))
                {
                    ToolTipService.SetToolTip(this, this.PropToolTipText);
                }
                else if (!string.IsNullOrEmpty(this.PropTitle))
                {
                    ToolTipService.SetToolTip(this, "Please enter a value for " + globalMethod.StringPrefixIndefiniteArticle(this.PropTitle.ToLower()) + ".");
                }

                // Same backup rule as in OnInitializeValue.
                this.PropToolTipBackup = System.Convert.ToString(ToolTipService.GetToolTip(this));
            }
            catch (System.Exception Exc)
            {
                string ErrorMessage = Exc.Message;
            }
            #endregion

            // Only null properties get the built-in colours, so colours given in XAML or code
            // before Loaded stay in place.
            if (IsToolbarButton == true)
            {
                #region Colours for button on toolbar
                colLightYellow = System.Windows.Media.Colors.LightYellow;

                scbBorder = new SolidColorBrush(System.Windows.Media.Colors.Black);
                scbBackground = new SolidColorBrush(colLightYellow);
                scbBackgroundPressed = new SolidColorBrush(System.Windows.Media.Colors.LightGray);

                if (this.BorderColor == null)
                {
                    this.BorderColor = scbBorder;
                }

                if (this.BackgroundColor == null)
                {
                    this.BackgroundColor = scbBackground;
                }

                if (this.BackgroundPressedColor == null)
                {
                    this.BackgroundPressedColor = scbBackgroundPressed;
                }
                #endregion
            }

            // Subscribes on each Loaded, after the colours are settled.
            this.IsEnabledChanged += new System.Windows.DependencyPropertyChangedEventHandler(OnEnabledChanged);
        }

        /// <summary>
        /// Method property setting when the mouse enters the area of the control.
        /// </summary>
        protected override void OnMouseEnter(System.Windows.Input.MouseEventArgs e)
        {
            // The base handler runs first, then the hover brushes are applied over it.
            base.OnMouseEnter(e);

            if (IsToolbarButton == true)
            {
                this.Background = this.BackgroundColor;
                this.BorderBrush = this.BorderColor;
            }
        }

        /// <summary>
        /// Method property setting when the mouse leaves the area of the control.
        /// </summary>
        protected override void OnMouseLeave(System.Windows.Input.MouseEventArgs e)
        {
            base.OnMouseLeave(e);

            if (IsToolbarButton == true)
            {
                // Restores the brushes recorded at construction or load time, not the hover
                // colours.
                this.Background = this.BackgroundColorDefault;
                this.BorderBrush = this.BorderColorDefault;
            }
        }

        /// <summary>
        /// Method property setting when the mouse left button is clicked in the area of the control.
        /// </summary>
        protected override void OnMouseLeftButtonDown(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonDown(e);

            if (IsToolbarButton == true)
            {
                // The pressed look changes only the background; the border stays the hover border
                // colour.
                this.Background = this.BackgroundPressedColor;
                this.BorderBrush = this.BorderColor;
            }
        }

        /// <summary>
        /// Method property setting when the mouse left button is released in the area of the control.
        /// </summary>
        protected override void OnMouseLeftButtonUp(System.Windows.Input.MouseButtonEventArgs e)
        {
            base.OnMouseLeftButtonUp(e);

            if (IsToolbarButton == true)
            {
                // Button-up restores the default brushes, not the hover colours, even
                // with the pointer still over the button.
                this.Background = this.BackgroundColorDefault;
                this.BorderBrush = this.BorderColorDefault;
            }
        }
    }
}
