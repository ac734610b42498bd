/*
 * Owner-drawn control that fills its whole area with a linear gradient and an optional border,
 * then draws an optional image and aligned text, together with a Button built on it that acts as a
 * form button. Every appearance setter stores its field and calls Invalidate, so a change shows on
 * the next paint. OnPaintBackground draws the gradient and border, OnPaint draws the image and
 * text, and RedrawControl paints both at once outside the paint cycle. Hover state, which only
 * subclasses can switch on, swaps in the hover colors. Button adds validation before clicking, a
 * focus rectangle and immediate repaints on mouse down.
 */
using System;
using System.Windows.Forms;
using System.ComponentModel;
using System.Drawing;
using System.Drawing.Design;
using System.Drawing.Drawing2D;

namespace NETCommon.UI.Controls
{
    /// <summary>
    /// Flag values are 1 and 2, but DrawContent's switch matches only exactly Left or Right. A
    /// combined value such as 3 draws the image at x 5 and leaves the text area unshifted.
    /// </summary>
    [Flags, TypeConverter(typeof(EnumConverter))]
    public enum ImageAlignEnum {
        Left = 0x01, Right = 0x02
    }

    public class GradientControl : Control
    {
        #region Properties

        /// <summary>
        /// Gradient start color when not hovered; the hover color replaces it only while Hover and
        /// Enabled are both true.
        /// </summary>
        [DefaultValue(typeof(Color), "Color.Gray")]
        [Category("Gradient Caption Properties")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Color StartColor {
            get { return this.startColor; }
            set {
                this.startColor = value;
                this.Invalidate();
            }
        }

        [Category("Gradient Caption Properties")]
        [DefaultValue(typeof(Color), "Color.LightGray")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Color EndColor {
            get { return this.endColor; }
            set {
                this.endColor = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Direction in which the gradient runs across the client rectangle, passed straight to
        /// LinearGradientBrush.
        /// </summary>
        [DefaultValue(typeof(LinearGradientMode), "LinearGradientMode.ForwardDiagonal")]
        [Category("Gradient Caption Properties")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual LinearGradientMode GradientMode {
            get { return this.gradientMode; }
            set {
                this.gradientMode = value;
                this.Invalidate();
            }
        }

        /// <summary>
        /// Aligns the text within the rectangle left over after the border and image are taken out.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Category("Gradient Caption Properties")]
        [DefaultValue(typeof(StringAlignment), "StringAlignment.Near")]
        public virtual StringAlignment HorizontalAlign {
            get { return this.horizontalAlign; }
            set {
                this.horizontalAlign = value;
                this.Invalidate();
            }
        }

        [Category("Gradient Caption Properties")]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [DefaultValue(typeof(StringAlignment), "StringAlignment.Center")]
        public virtual StringAlignment VerticalAlign {
            get { return this.verticalAlign; }
            set {
                this.verticalAlign = value;
                this.Invalidate();
            }
        }

		[Category("Gradient Caption Properties")]
		[DefaultValue(typeof(ImageAlignEnum), "ImageAlign.Left")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual ImageAlignEnum ImageAlign {
			get { return this.imageAlign; }
            set {
                this.imageAlign = value;
                this.Invalidate();
            }
        }

        [Category("Gradient Caption Properties")]
        [DefaultValue(null)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public virtual Image Image {
            get { return this.image; }
            set {
                this.image = value;
				this.Invalidate();
            }
        }

		/// <summary>
		/// Border pen width in pixels, which is also the inset of the text area on each side. Zero,
		/// the default, draws no border.
		/// </summary>
		[DefaultValue(0)]
		[Category("Gradient Caption Properties")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		public virtual int BorderWidth {
			get { return this.borderWidth; }
			set {
				this.borderWidth = value;
				this.Invalidate();
			}
		}

		[DefaultValue(typeof(Color), "Color.Gray")]
		[DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
		[Category("Gradient Caption Properties")]
		public virtual Color BorderColor {
			get { return this.borderColor; }
			set {
				this.borderColor = value;
				this.Invalidate();
			}
		}

		/// <summary>
		/// Hover colors apply only when hovering and enabled, so a disabled control always shows
		/// its normal gradient.
		/// </summary>
		private Color GetStartColor() {
			return (this.Hover && this.Enabled) ? this.startHoverColor : this.startColor;
		}

		private Color GetEndColor() {
			return (this.Hover && this.Enabled) ? this.endHoverColor : this.endColor;
		}

		/// <summary>
		/// Disabled controls draw their text in the system gray text color instead of ForeColor.
		/// </summary>
		private Color GetForeColor() {
			return (this.Enabled) ? this.ForeColor : SystemColors.GrayText;
		}

		/// <summary>
		/// Covers the whole client rectangle, so nothing of the parent's background shows behind
		/// the gradient.
		/// </summary>
		protected void DrawBackground(PaintEventArgs e) {
			Rectangle rect = new Rectangle(0, 0, this.Width, this.Height);
			using (LinearGradientBrush sbr = new LinearGradientBrush(rect, GetStartColor(), GetEndColor(), this.gradientMode))
				e.Graphics.FillRectangle(sbr, rect);
	
			// The pen is centred on the rectangle outline, so only about half the border width
			// lands inside the control on each edge.
			if (this.borderWidth > 0) {
				using (Pen p = new Pen(this.borderColor, this.borderWidth)) {
					p.LineJoin = LineJoin.Miter;
					e.Graphics.DrawRectangle(p, rect);
				}
			}
		}

		/// <summary>
		/// Works out the image position and the text rectangle. Take a 75 by 23 control with border
		/// 2 and a 16 by 16 image: the text area starts as (2, 2, 71, 19) and the image top is (23
		/// - 16) / 2 = 3. Left puts the image at x 5 and moves the text start to x 28, while Right
		/// shrinks the text width to 45 and puts the image at x 50.
		/// </summary>
		protected void DrawContent(PaintEventArgs e) {
			RectangleF rect = new RectangleF(0.0f, 0.0f, this.Width, this.Height);
			rect.Inflate(-this.borderWidth, -this.borderWidth);
            if (this.image != null) {
				int imgX = 5; 
				// Centres the image in the full height, ignoring the border; an image taller than
				// the control gets a negative y and is clipped.
				int imgY = (this.Height - this.image.Height) / 2;
				switch (this.imageAlign) {
					case ImageAlignEnum.Left :
						rect.X += this.image.Width + 10;
						break;
					case ImageAlignEnum.Right :
						rect.Width -= this.image.Width + 10;
						imgX = (int)rect.Width + 5; 
						break;
				}
				e.Graphics.DrawImage(this.image, imgX, imgY, this.image.Width, this.image.Height);
            }
			// The text is laid out inside the rectangle using the horizontal and vertical
			// alignment properties.
			using (StringFormat drawFormat = new StringFormat())
			using (SolidBrush brush = new SolidBrush(GetForeColor())) {
				drawFormat.Alignment = this.horizontalAlign;
				drawFormat.LineAlignment = this.verticalAlign;
				e.Graphics.DrawString(this.Text, this.Font, brush, rect, drawFormat);
			}
		}
		
		/// <summary>
		/// Background must come first, because the gradient fill would otherwise cover the text.
		/// </summary>
		public void DrawControl(PaintEventArgs e) {
			DrawBackground(e);
			DrawContent(e);
		}

		/// <summary>
		/// Paints at once through CreateGraphics instead of waiting for the next paint message;
		/// used where a change must show immediately, such as on resize or mouse down.
		/// </summary>
		public void RedrawControl() {
			using (Graphics gfx = this.CreateGraphics()) {
				PaintEventArgs e = new PaintEventArgs(gfx, new Rectangle(0, 0, this.Width, this.Height));
				DrawControl(e);
			}
		}

		public void DrawControlBackground(PaintEventArgs e) {
			DrawBackground(e);
		}

		/// <summary>
		/// Base is not called, so the gradient replaces the standard background fill.
		/// </summary>
		protected override void OnPaintBackground(PaintEventArgs pevent) {
			this.DrawBackground(pevent);
		}

		/// <summary>
		/// Only the content is drawn here, since the background pass already drew the gradient;
		/// base.OnPaint is not called, so handlers of the Paint event are not raised.
		/// </summary>
		protected override void OnPaint(PaintEventArgs e) {
			DrawContent(e);
		}

		/// <summary>
		/// MouseHover is raised only after the pointer rests on the control for the system hover
		/// time, so the hover colors appear after that delay and not on entry. Invalidate runs only
		/// on the switch into hover, to avoid repeated repaints.
		/// </summary>
		protected override void OnMouseHover(EventArgs e) {
			base.OnMouseHover(e);
			if (this.hoverEnabled) {
				if (!this.hover) this.Invalidate();
				this.hover = true;
			}
		}

		/// <summary>
		/// Leaving always resets hover and repaints, which restores the normal gradient.
		/// </summary>
		protected override void OnMouseLeave(EventArgs e) {
			base.OnMouseLeave(e);
			if (this.hoverEnabled) {
				this.hover = false;
				this.Invalidate();
			}
		}

        /// <summary>
        /// Overridden so that a text change triggers a repaint, because the control draws its own
        /// text.
        /// </summary>
        public override string Text {
            get { return base.Text; }
            set {
                base.Text = value;
                this.Invalidate();
            }
        }

		protected override void OnSizeChanged(EventArgs e) {
			base.OnSizeChanged(e);
			// A gradient brush can't be built from an empty rectangle, so painting is skipped
			// while either dimension is zero.
			if (this.Width > 0 && this.Height > 0) RedrawControl();
		}

        #endregion

        #region protected members and properties

        /// <summary>
        /// The hover colors and the hover switch are protected, so only subclasses can opt into
        /// hover painting; by default hover is off and the colors run from LightGray to Silver.
        /// </summary>
        protected virtual Color StartHoverColor {
            get { return this.startHoverColor; }
            set { this.startHoverColor = value; }
        }

        protected virtual Color EndHoverColor {
            get { return this.endHoverColor; }
            set { this.endHoverColor = value; }
        }

        protected virtual bool HoverEnabled {
            get { return this.hoverEnabled; }
            set { this.hoverEnabled = value; }
        }
        
        /// <summary>
        /// Subclasses set Hover directly to cancel the hover look; Button does so on mouse down and
        /// on focus loss.
        /// </summary>
        protected virtual bool Hover {
            get { return this.hover; }
            set { this.hover = value;}
        }

        #endregion

        #region private members

        private Image image;
        private Color startColor = Color.Gray;
        private Color endColor = Color.LightGray;
        private LinearGradientMode gradientMode = LinearGradientMode.ForwardDiagonal;
        private StringAlignment horizontalAlign = StringAlignment.Near;
        private StringAlignment verticalAlign = StringAlignment.Center;
        private ImageAlignEnum imageAlign = ImageAlignEnum.Left;
        private int borderWidth = 0;
        private Color borderColor = Color.Gray;

        private Color startHoverColor = Color.LightGray;
        private Color endHoverColor = Color.Silver;
        private bool hoverEnabled = false;
        private bool hover = false;

        #endregion

    }

    /// <summary>
    /// Summary description for Button.
    /// </summary>
    public class Button : GradientControl, IButtonControl
    {
        private DialogResult dialogResult = DialogResult.None;
        private bool isDefaultButton = false;

        /// <summary>
        /// Gives the button a raised look: a 2-pixel shadow border, a ButtonFace to WhiteSmoke
        /// gradient, centred text, a hand cursor and hover painting switched on.
        /// </summary>
        public Button() {
            base.BorderWidth = 2;
            base.HoverEnabled = true;
            base.Cursor = Cursors.Hand;
            base.BorderColor = SystemColors.ButtonShadow;
            base.StartColor = SystemColors.ButtonFace;
            base.EndColor = Color.WhiteSmoke;
            base.HorizontalAlign = StringAlignment.Center;
            this.Size = new Size(75, 23);
            base.Text = "Button"; // Size and Text must called after other properties are called
        }

        #region IButtonControl Member

        public DialogResult DialogResult {
            get { return dialogResult; }
            set { dialogResult = value; }
        }

        /// <summary>
        /// Called by the containing form when this control becomes or stops being its default
        /// button; the control repaints after the flag changes.
        /// </summary>
        public void NotifyDefault(bool value) {
            this.isDefaultButton = value;
            this.Invalidate();
        }

        /// <summary>
        /// Goes through OnClick, so programmatic clicks, such as from a form's accept key, run the
        /// same validation as mouse clicks.
        /// </summary>
        public void PerformClick() {
            this.OnClick(new EventArgs());
        }

        /// <summary>
        /// When the direct parent is a Form and CausesValidation is set, the click is raised only
        /// if ValidateChildren succeeds. Inside a panel or user control no validation runs, and the
        /// click always goes through.
        /// </summary>
        protected override void OnClick(EventArgs e) {
            bool causesValidation = true;
            if (this.Parent is Form && this.CausesValidation) {
                causesValidation = (this.Parent as Form).ValidateChildren();
            }
            if (causesValidation) base.OnClick(e);
        }

        #endregion

        public override int BorderWidth {
            get {
                return base.BorderWidth;
            }
            set {
                base.BorderWidth = value;
            }
        }

        /// <summary>
        /// Drops the hover look and paints immediately, so the press is visible at once.
        /// </summary>
        protected override void OnMouseDown(MouseEventArgs e) {
            base.OnMouseDown(e);
            if (this.Hover) {
                this.Hover = false;
                this.RedrawControl();
            }
        }

        protected override void OnMouseUp(MouseEventArgs e) {
            base.OnMouseUp(e);
        }

        /// <summary>
        /// Clears hover when focus moves away, for example by keyboard, so the button doesn't stay
        /// highlighted.
        /// </summary>
        protected override void OnLostFocus(EventArgs e) {
            base.OnLostFocus(e);
            this.Hover = false;
            this.Invalidate();
        }

        /// <summary>
        /// Repaints so the focus rectangle shows when focus arrives, for example by keyboard.
        /// </summary>
        protected override void OnGotFocus(EventArgs e) {
            base.OnGotFocus(e);
            this.Invalidate();
        }

        /// <summary>
        /// Draws a dotted focus rectangle inside the border. For a 75 by 23 button, inflating by -2
        /// gives (2, 2, 71, 19) and the -1 steps give 70 by 18. DrawRectangle covers the width plus
        /// one pixel, so the outline spans x 2 to 72 and y 2 to 20.
        /// </summary>
        protected override void OnPaintBackground(PaintEventArgs pevent) {
            base.OnPaintBackground(pevent);
            if (this.Focused) {
                Rectangle rect = new Rectangle(0, 0, Width, Height);
                rect.Inflate(-2, -2);
                rect.Width -= 1;
                rect.Height -= 1;
                using (Pen p = new Pen(Color.Black)) {
                    p.DashStyle = DashStyle.Dot;
                    pevent.Graphics.DrawRectangle(p, rect);
                }
            }
        }

        /// <summary>
        /// DefaultValue matches the constructor's text, so the designer writes Text only when it
        /// differs from "Button".
        /// </summary>
        [DefaultValue("Button")]
        public override string Text {
            get { return base.Text; }
            set { base.Text = value; }
        }
    }
}
