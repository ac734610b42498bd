using System.ComponentModel;
using System.Windows.Forms;

using NETCommon.Shell;

namespace NETCommon.UI.Controls
{
	/// <summary>
	/// Summary description for CommonAboutControl.
	/// </summary>
	public partial class CommonAboutControl : System.Windows.Forms.UserControl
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
			System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(CommonAboutControl));
            this.pictureLogo = new System.Windows.Forms.PictureBox();
            this.labelAppTitle = new System.Windows.Forms.Label();
            this.labelAppVer = new System.Windows.Forms.Label();
            this.lnkSupportPage = new System.Windows.Forms.LinkLabel();
            this.lnkSupportEmail = new System.Windows.Forms.LinkLabel();
            this.btnPAM = new System.Windows.Forms.Button();
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).BeginInit();
            this.SuspendLayout();
            // 
            // pictureLogo
            // 
            this.pictureLogo.AccessibleDescription = null;
            this.pictureLogo.AccessibleName = null;
            resources.ApplyResources(this.pictureLogo, "pictureLogo");
            this.pictureLogo.BackgroundImage = null;
            this.pictureLogo.Font = null;
            this.pictureLogo.Image = global::NETCommon.Properties.Resources.maylogo;
            this.pictureLogo.ImageLocation = null;
            this.pictureLogo.Name = "pictureLogo";
            this.pictureLogo.TabStop = false;
            // 
            // labelAppTitle
            // 
            this.labelAppTitle.AccessibleDescription = null;
            this.labelAppTitle.AccessibleName = null;
            resources.ApplyResources(this.labelAppTitle, "labelAppTitle");
            this.labelAppTitle.Name = "labelAppTitle";
            // 
            // labelAppVer
            // 
            this.labelAppVer.AccessibleDescription = null;
            this.labelAppVer.AccessibleName = null;
            resources.ApplyResources(this.labelAppVer, "labelAppVer");
            this.labelAppVer.Name = "labelAppVer";
            // 
            // lnkSupportPage
            // 
            this.lnkSupportPage.AccessibleDescription = null;
            this.lnkSupportPage.AccessibleName = null;
            resources.ApplyResources(this.lnkSupportPage, "lnkSupportPage");
            this.lnkSupportPage.Name = "lnkSupportPage";
            this.lnkSupportPage.TabStop = true;
            // 
            // lnkSupportEmail
            // 
            this.lnkSupportEmail.AccessibleDescription = null;
            this.lnkSupportEmail.AccessibleName = null;
            resources.ApplyResources(this.lnkSupportEmail, "lnkSupportEmail");
            this.lnkSupportEmail.Name = "lnkSupportEmail";
            this.lnkSupportEmail.TabStop = true;
            // 
            // btnPAM
            // 
            this.btnPAM.AccessibleDescription = null;
            this.btnPAM.AccessibleName = null;
            resources.ApplyResources(this.btnPAM, "btnPAM");
            this.btnPAM.BackgroundImage = null;
            this.btnPAM.Font = null;
            this.btnPAM.Name = "btnPAM";
            this.btnPAM.UseVisualStyleBackColor = true;
            // 
            // CommonAboutControl
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.AutoScaleMode = System.Windows.Forms.AutoScaleMode.Font;
            this.BackgroundImage = null;
            this.Controls.Add(this.btnPAM);
            this.Controls.Add(this.lnkSupportEmail);
            this.Controls.Add(this.lnkSupportPage);
            this.Controls.Add(this.labelAppVer);
            this.Controls.Add(this.labelAppTitle);
            this.Controls.Add(this.pictureLogo);
            this.Name = "CommonAboutControl";
            ((System.ComponentModel.ISupportInitialize)(this.pictureLogo)).EndInit();
            this.ResumeLayout(false);
            this.PerformLayout();

		}
		#endregion

		private PictureBox pictureLogo;
		private Label labelAppTitle;
		private Label labelAppVer;
		private LinkLabel lnkSupportPage;
		private LinkLabel lnkSupportEmail;
		private System.Windows.Forms.Button btnPAM;
		#endregion
	}
}
