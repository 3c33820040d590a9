/*
 * Provides an abstract window base on WindowControlClass, plus a concrete subclass with no
 * arguments. It mirrors the detail control's surface: EnableDisable and StatusText are dependency
 * properties that can be bound, the application names are plain CLR properties, and OnSimple
 * routes SimpleEventArgs requests by their kind. Unlike the detail control, it has no Loaded
 * handler that walks the control tree.
 */
namespace Dorsavan.Xaml.Framework
{
    using System;
    using System.Collections.Generic;
    using System.Text;
    using System.Windows;
    using System.Windows.Controls;
    using Dorsavan.Xaml.ControlBase;
    using Dorsavan.Xaml.Global;
    using Dorsavan.Xaml.Storage;
    using Dorsavan.Xaml.ScreenObject;

    public class SimpleWindowClass : SimpleWindowBaseClass
    {
        #region Construction Logic
        public SimpleWindowClass()
        {

        }
        #endregion Construction Logic
    }

    public abstract class SimpleWindowBaseClass : WindowControlClass, IDisposable
    {
        #region Variables - Definition
        protected bool isOk;

        /// <summary>
        /// Null metadata leaves the default at false, the default for bool.
        /// </summary>
        public static readonly DependencyProperty EnableDisableProperty =
        DependencyProperty.Register(
        "EnableDisable",
        typeof(bool),
        typeof(SimpleWindowBaseClass),
        null
        );

        /// <summary>
        /// Null metadata leaves the default at null, so StatusText can be null before the first
        /// assignment.
        /// </summary>
        public static readonly DependencyProperty StatusTextProperty =
        DependencyProperty.Register(
        "StatusText",
        typeof(string),
        typeof(SimpleWindowBaseClass),
        null
        );

        public SimpleWindowClass simpleWindowClass { get; set; }
        public List<Grid> gridList { get; set; }

        private string sApplication;
        public string PropApplication
        {
            get { return this.sApplication; }
            set { this.sApplication = value; }
        }

        private string sApplicationShort;
        public string PropApplicationShort
        {
            get { return this.sApplicationShort; }
            set { this.sApplicationShort = value; }
        }

        public bool EnableDisable
        {
            get { return (bool)GetValue(EnableDisableProperty); }
            set
            {
                SetValue(EnableDisableProperty, value);
            }
        }

        public string StatusText
        {
            get { return (string)GetValue(StatusTextProperty); }
            set
            {
                SetValue(StatusTextProperty, value);
            }
        }

        /// <summary>
        /// Protected so derived windows can build messages into this one shared builder.
        /// </summary>
        protected StringBuilder sMessage = new StringBuilder();
        #endregion Variables - Definition

        #region Construction Logic
        protected SimpleWindowBaseClass()
        {
        }

        public void Dispose()
        {
        }

        public void CheckChanged()
        {
        }

        /// <summary>
        /// Selects on the request kind. A value outside the four listed cases falls through the
        /// switch without doing anything.
        /// </summary>
        public void OnSimple(Object sender, SimpleEventArgs e)
        {
            SimpleEventArgs.RequestType request = e.Request;

            switch (request)
            {
                case SimpleEventArgs.RequestType.Delete :
                    break;
                case SimpleEventArgs.RequestType.New:
                    break;
                case SimpleEventArgs.RequestType.Save:
                    break;
                case SimpleEventArgs.RequestType.Undo:
                    break;
            }
        }

        public void OnToolBarButton(Object sender, RoutedEventArgs e)
        {
        }
        #endregion Construction Logic
    }
}
