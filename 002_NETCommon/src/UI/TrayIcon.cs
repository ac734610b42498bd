/*
 * Puts a form behind a tray icon. Minimizing the form hides it, and double-clicking the icon or
 * choosing Open restores and activates it. The Form setter hooks SizeChanged, and ProcessClick
 * raises BeforeDisplayed before showing the form. Text, Icon and ContextMenuStrip pass through to
 * the wrapped NotifyIcon.
 */
using System;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms;

namespace NETCommon.UI
{
    public class TrayIcon : System.ComponentModel.Component
    {
        #region Private vars
        private NotifyIcon nif;
        private Form frm;
        #endregion

        #region Events
        private void FormSizeChangedHandler(object sender, EventArgs e)
        {
            if(frm == null) return;
            if(frm.WindowState == FormWindowState.Minimized)
            {
                // Hiding the form instead of leaving it minimized takes it off the taskbar until
                // ProcessClick shows it again.
                frm.Visible = false;
            }
        }
        #endregion

        #region Methods

        private void ProcessClick()
        {
            if (frm == null) return;
            OnBeforeDisplayed(EventArgs.Empty);
            if (frm.Visible)
            {
                frm.Activate();
                frm.Refresh();
            }
            else
            {
                // The form was hidden while still minimized, so making it visible alone would
                // leave it minimized. WindowState is therefore reset to Normal as well.
                frm.Visible = true;
                frm.WindowState = FormWindowState.Normal;
                frm.Activate();
                frm.Refresh();
            }
        }
        #endregion

        #region Ctor

        public TrayIcon()
            : base()
        {
            nif = new NotifyIcon();
            nif.MouseDoubleClick += (sender, e) => { ProcessClick(); };
            nif.Visible = true;
            // Assigning ContextMenuStrip through the property replaces this menu and its default
            // Open item.
            nif.ContextMenuStrip = new ContextMenuStrip();
            nif.ContextMenuStrip.Items.Add("Open", null, (sender, e) => { ProcessClick(); });
        }

        protected override void Dispose(bool disposing)
        {
            base.Dispose(disposing);
            try
            {
                if (nif != null)
                {
                    // The icon is hidden before it is disposed. Any error is swallowed, and nif is
                    // set to null either way.
                    nif.Visible = false;
                    nif.Dispose();
                }
            }
            catch {}
            finally
            {
                nif = null;
            }
        }
        #endregion

        #region Properties
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Form Form
        {
            get { return frm; }
            set
            {
                frm = value;
                if (frm != null)
                {
                    // Each assignment adds a handler and none is removed, so a form assigned twice
                    // is subscribed twice.
                    frm.SizeChanged += new EventHandler(FormSizeChangedHandler);
                }
            }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public string Text
        {
            get { return nif.Text; }
            set { nif.Text = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public Icon Icon
        {
            get { return nif.Icon; }
            set { nif.Icon = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public ContextMenuStrip ContextMenuStrip
        {
            get { return nif.ContextMenuStrip; }
            set { nif.ContextMenuStrip = value; }
        }
        #endregion

        #region Events
        public event EventHandler<EventArgs> BeforeDisplayed;
        protected virtual void OnBeforeDisplayed(EventArgs e)
        {
            try
            {
                // Copying the delegate first avoids calling null if the last handler is removed in
                // between. Exceptions from handlers are swallowed, so the form is still shown.
                EventHandler<EventArgs> handler = BeforeDisplayed;
                if (null != handler) handler(this, e);
            }
            catch { }
        }
        #endregion
    }
}
