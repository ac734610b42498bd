/*
 * A rounded orange touch-screen key that paints its own label and acts as a dialog button.
 * Pressing and releasing the mouse repaints at once through CreateGraphics, bold with a gray
 * outline while pressed, whereas OnPaint always draws the released look. A click, whether from the
 * mouse or from PerformClick, copies DialogResult to the containing form before raising Click.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;
using System.Drawing.Text;
using System.Drawing.Drawing2D;

namespace NETCommon.UI.Controls.TouchScreen
{
    public class TouchScreenButton : Control, IButtonControl
    {
        private DialogResult dialogResult = DialogResult.None;
        private string key = "";
                
        /// <summary>
        /// Sets a default size of 36 by 36 pixels.
        /// </summary>
        public TouchScreenButton()
        {
            Size = new Size(36, 36);
        }

        /// <summary>
        /// A null key is stored as an empty string, so painting never gets null text.
        /// </summary>
        public TouchScreenButton(string key)
            : this()
        {
            this.key = key ?? "";
        }
        /// <summary>
        /// Draws the pressed look immediately instead of waiting for a paint message.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e)
        {
            base.OnMouseDown(e);
            PaintContent(true);
        }
        protected override void OnMouseUp(MouseEventArgs e)
        {
            base.OnMouseUp(e);
            PaintContent(false);
        }
        /// <summary>
        /// Paints directly onto the control outside OnPaint, disposing the Graphics after each use.
        /// </summary>
        private void PaintContent(bool clicked)
        {
            using (Graphics g = CreateGraphics())
            {
                PaintContent(g, clicked);
            }
        }
        /// <summary>
        /// Shrinks the client area by 2 pixels on each side, so a 36 by 36 button draws within the
        /// rectangle at 2,2 sized 32 by 32. It fills the rounded shape, centers the key text, then
        /// outlines the shape so the outline lies on top.
        /// </summary>
        private void PaintContent(Graphics g, bool clicked)
        {
            Rectangle rect = ClientRectangle;
            rect.Inflate(-2, -2);

            using (Region r = Utils.CreateRoundRect(rect))
                g.FillRegion(Brushes.Orange, r);

            using (StringFormat sf = new StringFormat())
            using (Font f = new Font(Font, (clicked) ? FontStyle.Bold : FontStyle.Regular))
            {
                sf.LineAlignment = StringAlignment.Center;
                sf.Alignment = StringAlignment.Center;
                g.DrawString(key, f, Brushes.Black, rect, sf);
            }

            using (GraphicsPath path = Utils.CreateRoundPath(rect))
                g.DrawPath((clicked) ? Pens.Gray : Pens.Orange, path);
            rect.Inflate(-1, 0);
        }

        protected override void OnPaint(PaintEventArgs e)
        {
            PaintContent(e.Graphics, false);
        }
        /// <summary>
        /// Clips the control itself to the rounded shape, so the corners are neither painted nor
        /// clickable; if building the region fails, the previous Region stays in place.
        /// </summary>
        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            try
            {
                Region = Utils.CreateRoundRect(ClientRectangle);
            }
            catch
            {
            }
        }

        #region IButtonControl Members

        /// <summary>
        /// Copied to the containing form on every click.
        /// </summary>
        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public DialogResult DialogResult
        {
            get
            {
                return dialogResult;
            }
            set
            {
                dialogResult = value;
            }
        }

        public void NotifyDefault(bool value)
        {
        }

        #endregion

        /// <summary>
        /// Routes through OnClick, so a click raised from code sets the form result the same way a
        /// mouse click does.
        /// </summary>
        public void PerformClick()
        {
            OnClick(new EventArgs());
        }

        protected override void OnClick(EventArgs e)
        {
            // Like a Button, a click hands the dialog result to the form, which closes a dialog.
            Form form = FindForm();
            if (form != null)
                form.DialogResult = dialogResult;
            base.OnClick(e);
        }
        
        
        /// <summary>
        /// Hidden from the property grid but still serialized by the designer; null is stored as an
        /// empty string.
        /// </summary>
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public String Key
        {
            get
            {
                return key;
            }
            set
            {
                key = value ?? "";
            }
        }
    }
}
