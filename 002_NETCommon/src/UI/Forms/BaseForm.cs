/*
 * A base form that can paint a two-colour gradient behind its contents and gives subclasses hooks
 * to restore and save their window size. The constructor builds a hidden GradientControl that is
 * not added to Controls here; it serves only as a painter, resized to match the form and asked to
 * draw onto the form's own Graphics. Gradient painting happens only after a subclass sets
 * DrawGradientBackground to true. OnLoadFrameSize runs before the Load event is raised, and
 * OnSaveFrameSize runs after the form has closed.
 */
using System;
using System.Windows.Forms;
using System.Drawing;
using NETCommon.UI.Controls;

namespace NETCommon.UI.Forms
{
    /// <summary>
    /// BaseForm - A base form for many Forms
    /// </summary>
    public class BaseForm : System.Windows.Forms.Form
    {
        private GradientControl painter;
        private bool gradient = false;

        /// <summary>
        /// BaseForm - A base form which is used to construct your forms on.
        /// </summary>
        public BaseForm()
            : base()
        {
            // InitializeComponent runs first so that Width and Height already reflect the
            // designer's ClientSize of 398x233 when the painter is sized below.
            InitializeComponent();
            //sets the basic look of the window.
            painter = new GradientControl();
            painter.Left = painter.Top = 0;
            painter.Width = this.Width;
            painter.Height = this.Height;
            // The painter stays invisible, because it is used only through DrawControlBackground
            // calls from this form.
            painter.Visible = false;
            painter.StartColor = System.Drawing.SystemColors.Control;
            painter.EndColor = Color.WhiteSmoke;
        }

        protected override void OnLoad(EventArgs e)
        {
            // The hook runs before base.OnLoad, so a restored size is already in place when Load
            // handlers run.
            OnLoadFrameSize();
            base.OnLoad(e);
        }

        protected override void OnSizeChanged(EventArgs e)
        {
            base.OnSizeChanged(e);
            // The null check covers size changes raised before the constructor has created painter,
            // such as while InitializeComponent sets ClientSize.
            if (painter != null && gradient)
            {
                painter.Left = painter.Top = 0;
                painter.Width = this.Width;
                painter.Height = this.Height;
                // Repaints at once on every resize, using a temporary Graphics that the using
                // block disposes, with a clip rectangle covering the whole form.
                using (Graphics g = this.CreateGraphics())
                {
                    PaintEventArgs n = new PaintEventArgs(g, new Rectangle(0, 0, this.Width, this.Height));
                    painter.DrawControlBackground(n);
                }
            }
        }

        protected override void OnPaintBackground(PaintEventArgs e)
        {
            // The base call fills with BackColor first, and the gradient is then drawn over it.
            base.OnPaintBackground(e);
            if (painter != null && gradient)
                painter.DrawControlBackground(e);
        }

        protected override void OnClosed(EventArgs e)
        {
            // The size is saved before base.OnClosed raises the Closed event.
            OnSaveFrameSize();
            base.OnClosed(e);
        }

        /// <summary>
        /// Empty by default; a subclass overrides it to set its size before Load, and pairs it with
        /// OnSaveFrameSize.
        /// </summary>
        protected virtual void OnLoadFrameSize()
        { 
        
        }

        protected virtual void OnSaveFrameSize()
        { 
        
        }

        /// <summary>
        /// DrawGradientBackground - Draw the background of the form, like a gradient in the background
        /// </summary>
        protected virtual bool DrawGradientBackground
        {
            get
            {
                return gradient;
            }
            set
            {
                // Setting this does not repaint, so the change shows at the next background paint
                // or resize. The painter takes the form's size, which may have changed meanwhile.
                gradient = value;
                if (painter != null)
                    painter.Size = Size;
            }
        }



        #region Windows Form Designer generated code

        /// <summary>
        /// Required designer variable.
        /// </summary>
        private System.ComponentModel.IContainer components = null;
        /// <summary>
        /// Clean up any resources being used.
        /// </summary>
        /// <param name="disposing">true if managed resources should be disposed; otherwise, false.</param>
        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null)) {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        #region Windows Form Designer generated code

        /// <summary>
        /// Required method for Designer support - do not modify 
        /// the contents of this method with the code editor.
        /// </summary>
        private void InitializeComponent()
        {
			this.SuspendLayout();
			// 
			// BaseForm
			// 
			this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
			this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
			this.ClientSize = new System.Drawing.Size(398, 233);
			this.DoubleBuffered = true;
			this.Font = new System.Drawing.Font("Tahoma", 8.25F, System.Drawing.FontStyle.Regular, System.Drawing.GraphicsUnit.Point, ((byte)(0)));
			this.Name = "BaseForm";
			this.StartPosition = System.Windows.Forms.FormStartPosition.CenterScreen;
			this.Text = "BaseForm";
			this.ResumeLayout(false);
		}

        #endregion
        #endregion
    }
}
