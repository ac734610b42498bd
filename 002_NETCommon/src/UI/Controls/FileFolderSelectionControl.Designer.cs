using System.ComponentModel;
using System.Windows.Forms;

using NETCommon.UI.Utils;

namespace NETCommon.UI.Controls
{
	public partial class FileFolderSelectionControl : System.Windows.Forms.UserControl
	{
		#region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Designervariable.
		/// </summary>
		private System.ComponentModel.IContainer components = null;

		/// <summary> 
		/// Verwendete Ressourcen bereinigen.
		/// </summary>
		/// <param name="disposing">True, wenn verwaltete Ressourcen gelöscht werden sollen; andernfalls False.</param>
		protected override void Dispose(bool disposing)
		{
			if (disposing && (components != null)) {
				components.Dispose();
			}
			base.Dispose(disposing);
		}

		#region Vom Komponenten-Designer generierter Code

		/// <summary> 
		/// Erforderliche Methode für die Designerunterstützung. 
		/// Der Inhalt der Methode darf nicht mit dem Code-Editor geändert werden.
		/// </summary>
		private void InitializeComponent()
		{
            this.txtFileFolder = new System.Windows.Forms.TextBox();
            this.btnBrowse = new Button();
            this.SuspendLayout();
            // 
            // txtFileFolder
            // 
            this.txtFileFolder.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Left | System.Windows.Forms.AnchorStyles.Right)));
            this.txtFileFolder.Location = new System.Drawing.Point(0, 3);
            this.txtFileFolder.Name = "txtFileFolder";
            this.txtFileFolder.Size = new System.Drawing.Size(300, 20);
            this.txtFileFolder.TabIndex = 0;
            // 
            // btnBrowse
            // 
            this.btnBrowse.Anchor = ((System.Windows.Forms.AnchorStyles) ((System.Windows.Forms.AnchorStyles.Top | System.Windows.Forms.AnchorStyles.Right)));
            this.btnBrowse.BorderColor = System.Drawing.SystemColors.ButtonShadow;
            this.btnBrowse.BorderWidth = 2;
            this.btnBrowse.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnBrowse.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnBrowse.EndColor = System.Drawing.Color.WhiteSmoke;
            this.btnBrowse.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this.btnBrowse.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.btnBrowse.ImageAlign = ImageAlignEnum.Left;
            this.btnBrowse.Location = new System.Drawing.Point(306, 1);
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.Size = new System.Drawing.Size(75, 23);
            this.btnBrowse.StartColor = System.Drawing.SystemColors.ButtonFace;
            this.btnBrowse.TabIndex = 1;
            this.btnBrowse.Text = "Browse";
            this.btnBrowse.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // FileFolderSelectionControl
            // 
            this.AutoScaleDimensions = new System.Drawing.SizeF(6F, 13F);
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtFileFolder);
            this.Name = "FileFolderSelectionControl";
            this.Size = new System.Drawing.Size(381, 24);
            this.ResumeLayout(false);
            this.PerformLayout();

		}

		#endregion

		private TextBox txtFileFolder;
		private Button btnBrowse;
		#endregion
	}
}
