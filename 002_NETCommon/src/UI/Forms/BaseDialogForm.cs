/*
 * Base for modal dialogs. The designer's OK and Cancel buttons call the overridable OnOK and
 * OnCancel. SetError shows a message beside a control through the ErrorProvider and also records
 * it, so AreErrors can report whether any control still has one.
 */
using System.Collections.Generic;
using System.Windows.Forms;
using NETCommon;
using NETCommon.Shell;
using NETCommon.Properties;

namespace NETCommon.UI.Forms
{
    public partial class BaseDialogForm : NETCommon.UI.Forms.BaseForm
    {
        #region Ctor
        public BaseDialogForm()
            : base()
        {
            InitializeComponent();
            this.AcceptButton = this.btnOK;
            this.CancelButton = this.btnCancel;
            // Only Cancel gets a button DialogResult, so Cancel always closes the dialog. OK
            // closes only when OnOK sets DialogResult, which lets an override return early to keep
            // the dialog open.
            this.btnCancel.DialogResult = DialogResult.Cancel;
            this.btnOK.Click += (sender, e) => { OnOK(); };
            this.btnCancel.Click += (sender, e) => { OnCancel(); };
        }
        #endregion

        #region Private vars
        private ErrorProvider error;

        private Dictionary<Control, string> errorDict = new Dictionary<Control, string>();
        #endregion

        #region Methods
        protected virtual void OnOK()
        {
            this.DialogResult = DialogResult.OK;
        }
        protected virtual void OnCancel()
        {
            this.DialogResult = DialogResult.Cancel;
        }

        protected virtual void SetError(Control control, string errorText)
        {
            this.error.SetError(control, errorText);
            // Assigning through the indexer overwrites any earlier entry for the same control.
            // Passing null or "" clears that control for AreErrors but keeps its key.
            errorDict[control] = errorText;
        }

        protected virtual bool AreErrors
        {
            get
            {
                foreach (string errorText in errorDict.Values)
                {
                    if (errorText != null && errorText != "") return true;
                }
                return false;
            }
        }
        #endregion

        #region Cleanup 
        // Clean up any resources being used.
        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                if (components != null)
                {
                    components.Dispose();
                }
            }

            // Call the base class implementation.
            base.Dispose(disposing);
        }
        #endregion
    }
}
