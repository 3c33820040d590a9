/*
 * Abstract user-control base holding an application name, a short name and a toolbar flag, and
 * raising a Simple event to any listeners.
 */
using Dorsavan.Xaml.ValueConverter;
using Dorsavan.Xaml.Global;
using Dorsavan.Xaml.ControlBase;
using System.Windows.Controls;

namespace Dorsavan.Xaml.Framework
{
    public abstract class SimpleUserControlBaseClass : ControlUserControlBaseClass, System.IDisposable
    {
        #region Constructors
        public SimpleUserControlBaseClass()
        {
        }
        #endregion

        #region Dispose
        /// <summary>
        /// Implemented explicitly with an empty body, so it is only reachable through an
        /// IDisposable reference and releases nothing.
        /// </summary>
        void System.IDisposable.Dispose()
        {
        }
        #endregion

        #region Global Variables
        protected Button buttonClose;
        protected TextBlock sInformation;

        private bool isToolbarDriven = false;
        private string sApplication;
        private string sApplicationShort;

        private GlobalMethodClass GlobalMethod = new GlobalMethodClass();
        private ValueConverterDateClass convDate = new ValueConverterDateClass();
        private ValueConverterIntClass convInt = new ValueConverterIntClass();
        private ValueConverterRateClass convRate = new ValueConverterRateClass();
        #endregion

        #region Global Variable (Properties)
        public string PropApplication
        {
            get { return sApplication; }
            set { sApplication = value; }
        }

        public string PropApplicationShort
        {
            get { return sApplicationShort; }
            set { sApplicationShort = value; }
        }

        public bool PropIsToolbarDriven
        {
            get { return isToolbarDriven; }
            set { isToolbarDriven = value; }
        }
        #endregion

        #region Events

        public delegate void SimpleEventHandler(object sender, SimpleEventArgs e);

        public event SimpleEventHandler Simple;

        /// <summary>
        /// Raises Simple with this control as sender; the null check skips the call when no handler
        /// is attached.
        /// </summary>
        protected virtual void OnSimple(SimpleEventArgs e)
        {
            if (Simple != null)
            {
                Simple(this, e);
            }
        }
        #endregion
    }
}
