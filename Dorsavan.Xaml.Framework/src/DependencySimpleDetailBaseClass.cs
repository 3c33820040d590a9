/*
 * Base for single-record detail forms: it marks the form as changed when a value-bearing control
 * reports a new value and runs validation through events. At load time it hands every control
 * under simpleDetailClass to one callback and the input controls of the first grid to another. It
 * then raises the change-flag and initialize-value events inside an ignore-change bracket, so that
 * default values are not counted as user edits. ValidateForm treats the form as valid only when no
 * validation handler wrote to StorageHelper.PropMessage.
 */
using System;
using System.Text;
using Dorsavan.Xaml.ControlBase;
using System.Windows;
using System.Collections.Generic;
using Dorsavan.Xaml.Global;
using System.Windows.Controls;
using System.ComponentModel;
using Dorsavan.Logging;
using Dorsavan.Xaml.Storage;

namespace Dorsavan.Xaml.Framework
{
    public abstract class DependencySimpleDetailBaseClass : DependencyObjectClass, IDisposable
    {
        protected bool isOk = false;
        private GlobalMethodClass globalMethod = new GlobalMethodClass();
        protected bool isTransferListToDetail = false;
        private LoggingManager loggingManager = new LoggingManager();
        protected StringBuilder sMessage = new StringBuilder();
        public bool isValueChanged { get; set; }

        public List<Grid> gridList { get; set; }
        public SimpleDetailClass simpleDetailClass { get; set; }

        [ToolboxItem(false)]
        public DependencySimpleDetailBaseClass() : base()
        {
        }

        /// <summary>
        /// The base handler runs first; ListViewClass and NumericUpDownClass changes do not set
        /// IsObjectValueChanged here.
        /// </summary>
        public override void OnObjectValueChanged(object sender, ObjectValueChangedEventArgs e)
        {
            base.OnObjectValueChanged(sender, e);

            string sControl = sender.GetType().Name;
            switch (sControl)
            {
                case "CheckBoxClass":
                case "ComboBoxClass":
                case "DatePickerClass":
                case "RadioButtonClass":
                case "TextBoxClass":
                case "TypedTextBoxClass":
                    base.IsObjectValueChanged = true;
                    break;
            }
        }

        /// <summary>
        /// simpleDetailClass and gridList must be set before this runs, and gridList needs at least
        /// one grid, or indexing it throws ArgumentOutOfRangeException.
        /// </summary>
        public virtual void DependencySimpleDetailBaseClass_Loaded()
        {
            base.ControlFind(simpleDetailClass, new ControlObjectCallbackDelegate(ControlObjectCallbackAll));
            base.ControlFindInput(gridList[0], new ControlObjectCallbackDelegate(ControlObjectCallbackInput));

            OnSetChangeFlag(new SetChangeFlagEventArgs(true, false));
            // Change tracking is switched off around OnInitializeValue so that values written
            // during initialization do not mark the form as changed.
            OnIgnoreChange(new IgnoreChangeEventArgs(true));
            OnInitializeValue(new EventArgs());
            OnIgnoreChange(new IgnoreChangeEventArgs(false));
        }

        /// <summary>
        /// Every grid in the list is searched with the same ControlObjectCallback, in list order.
        /// </summary>
        public void DependencySimpleDetailControlFind(List<Grid> placeholder)
        {
            //---
            // Loop control(s)
            //---
            foreach (Grid g in placeholder)
            {
                base.ControlFind(g, new ControlObjectCallbackDelegate(ControlObjectCallback));
            }
        }

        public virtual bool ValidateForm()
        {
            bool bResult = false;
            // A fresh builder is created for each run so that messages from an earlier validation
            // cannot make this one fail.
            StorageHelper.PropMessage = new StringBuilder();
            OnSetValidation(new SetValidationEventArgs());
            if (StorageHelper.PropMessage.Length == 0) bResult = true;
            else bResult = false;
            return bResult;
        }
    }
}
