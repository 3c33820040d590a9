/*
 * Provides an abstract detail user control, plus a concrete subclass with no arguments, that sits
 * on UserControlClass. It exposes EnableDisable and StatusText as dependency properties so markup
 * can bind to them, and keeps the application names as plain CLR properties. Requests carried by
 * SimpleEventArgs are routed through OnSimple by their kind. When loaded, the control first walks
 * its own control tree through ControlFind and then raises a change-flag event, in that order.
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

    public class SimpleDetailClass : SimpleDetailBaseClass
    {
        #region Variables - Definition
        #endregion Variables - Definition

        #region Construction Logic
        public SimpleDetailClass()
        {

        }
        #endregion Construction Logic
    }

    public abstract class SimpleDetailBaseClass : UserControlClass, IDisposable
    {
        #region Variables - Definition
        protected bool isOk;

        /// <summary>
        /// Registered with null metadata, so the value is the bool default, false, until it is set.
        /// </summary>
        public static readonly DependencyProperty EnableDisableProperty =
        DependencyProperty.Register(
        "EnableDisable",
        typeof(bool),
        typeof(SimpleDetailBaseClass),
        null
        );

        /// <summary>
        /// With null metadata the default is null, so code that reads StatusText must handle null
        /// before anything assigns it.
        /// </summary>
        public static readonly DependencyProperty StatusTextProperty =
        DependencyProperty.Register(
        "StatusText",
        typeof(string),
        typeof(SimpleDetailBaseClass),
        null
        );

        /// <summary>
        /// A typed reference to the concrete subclass. Nothing in this class sets it, so it stays
        /// null unless outside code assigns it.
        /// </summary>
        public SimpleDetailClass simpleDetailClass { get; set; }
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
        /// Protected so derived classes can build messages into this one shared instance instead of
        /// allocating a new builder each time.
        /// </summary>
        protected StringBuilder sMessage = new StringBuilder();
        #endregion Variables - Definition

        #region Construction Logic
        protected SimpleDetailBaseClass()
        {
        }

        public void Dispose()
        {
        }

        public void CheckChanged()
        {
        }
        /// <summary>
        /// Branches on the request kind taken from the event args. A kind outside Delete, New, Save
        /// and Undo matches no case and passes through with no effect.
        /// </summary>
        public void OnSimple(Object sender, SimpleEventArgs e)
        {
            SimpleEventArgs.RequestType request = e.Request;

            switch (request)
            {
                case SimpleEventArgs.RequestType.Delete:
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

        /// <summary>
        /// Passes this control as the root to ControlFind, which hands found controls to
        /// ControlObjectCallback. The change-flag event is raised only after that walk, so any work
        /// done in the callback comes first.
        /// </summary>
        public void UserControlClass_Loaded(Object sender, RoutedEventArgs e)
        {
            this.ControlFind(this, new ControlUserControlBaseClass.ControlObjectCallbackDelegate(this.ControlObjectCallback));
            this.OnSetChangeFlag(new SetChangeFlagEventArgs(true, false));
        }
        #endregion Construction Logic
    }
}
