namespace NETCommon.UI.Forms
{
    partial class ConfigFolderForm
    {
        private System.ComponentModel.IContainer components = null;

        protected override void Dispose(bool disposing)
        {
            if (disposing && (components != null))
            {
                components.Dispose();
            }
            base.Dispose(disposing);
        }

        private void InitializeComponent()
        {
            System.ComponentModel.ComponentResourceManager resources = new System.ComponentModel.ComponentResourceManager(typeof(ConfigFolderForm));
            this.rAppData = new System.Windows.Forms.RadioButton();
            this.rCommonAppData = new System.Windows.Forms.RadioButton();
            this.rAppFolder = new System.Windows.Forms.RadioButton();
            this.rCustom = new System.Windows.Forms.RadioButton();
            this.txtFolder = new System.Windows.Forms.TextBox();
            this.btnBrowse = new NETCommon.UI.Controls.Button();
            this.SuspendLayout();
            // 
            // btnOK
            // 
            this.btnOK.AccessibleDescription = null;
            this.btnOK.AccessibleName = null;
            resources.ApplyResources(this.btnOK, "btnOK");
            this.btnOK.BackgroundImage = null;
            this.btnOK.Font = null;
            // 
            // btnCancel
            // 
            this.btnCancel.AccessibleDescription = null;
            this.btnCancel.AccessibleName = null;
            resources.ApplyResources(this.btnCancel, "btnCancel");
            this.btnCancel.BackgroundImage = null;
            this.btnCancel.Font = null;
            // 
            // rAppData
            // 
            this.rAppData.AccessibleDescription = null;
            this.rAppData.AccessibleName = null;
            resources.ApplyResources(this.rAppData, "rAppData");
            this.rAppData.BackColor = System.Drawing.Color.Transparent;
            this.rAppData.BackgroundImage = null;
            this.rAppData.Font = null;
            this.rAppData.Name = "rAppData";
            this.rAppData.TabStop = true;
            this.rAppData.UseVisualStyleBackColor = false;
            // 
            // rCommonAppData
            // 
            this.rCommonAppData.AccessibleDescription = null;
            this.rCommonAppData.AccessibleName = null;
            resources.ApplyResources(this.rCommonAppData, "rCommonAppData");
            this.rCommonAppData.BackColor = System.Drawing.Color.Transparent;
            this.rCommonAppData.BackgroundImage = null;
            this.rCommonAppData.Font = null;
            this.rCommonAppData.Name = "rCommonAppData";
            this.rCommonAppData.TabStop = true;
            this.rCommonAppData.UseVisualStyleBackColor = false;
            // 
            // rAppFolder
            // 
            this.rAppFolder.AccessibleDescription = null;
            this.rAppFolder.AccessibleName = null;
            resources.ApplyResources(this.rAppFolder, "rAppFolder");
            this.rAppFolder.BackColor = System.Drawing.Color.Transparent;
            this.rAppFolder.BackgroundImage = null;
            this.rAppFolder.Font = null;
            this.rAppFolder.Name = "rAppFolder";
            this.rAppFolder.TabStop = true;
            this.rAppFolder.UseVisualStyleBackColor = false;
            // 
            // rCustom
            // 
            this.rCustom.AccessibleDescription = null;
            this.rCustom.AccessibleName = null;
            resources.ApplyResources(this.rCustom, "rCustom");
            this.rCustom.BackColor = System.Drawing.Color.Transparent;
            this.rCustom.BackgroundImage = null;
            this.rCustom.Font = null;
            this.rCustom.Name = "rCustom";
            this.rCustom.TabStop = true;
            this.rCustom.UseVisualStyleBackColor = false;
            // 
            // txtFolder
            // 
            this.txtFolder.AccessibleDescription = null;
            this.txtFolder.AccessibleName = null;
            resources.ApplyResources(this.txtFolder, "txtFolder");
            this.txtFolder.BackgroundImage = null;
            this.txtFolder.Font = null;
            this.txtFolder.Name = "txtFolder";
            // 
            // btnBrowse
            // 
            this.btnBrowse.AccessibleDescription = null;
            this.btnBrowse.AccessibleName = null;
            resources.ApplyResources(this.btnBrowse, "btnBrowse");
            this.btnBrowse.BackgroundImage = null;
            this.btnBrowse.BorderColor = System.Drawing.SystemColors.ButtonShadow;
            this.btnBrowse.BorderWidth = 2;
            this.btnBrowse.Cursor = System.Windows.Forms.Cursors.Hand;
            this.btnBrowse.DialogResult = System.Windows.Forms.DialogResult.None;
            this.btnBrowse.EndColor = System.Drawing.Color.WhiteSmoke;
            this.btnBrowse.Font = null;
            this.btnBrowse.GradientMode = System.Drawing.Drawing2D.LinearGradientMode.ForwardDiagonal;
            this.btnBrowse.HorizontalAlign = System.Drawing.StringAlignment.Center;
            this.btnBrowse.ImageAlign = NETCommon.UI.Controls.ImageAlignEnum.Left;
            this.btnBrowse.Name = "btnBrowse";
            this.btnBrowse.StartColor = System.Drawing.SystemColors.ButtonFace;
            this.btnBrowse.VerticalAlign = System.Drawing.StringAlignment.Center;
            // 
            // ConfigFolderForm
            // 
            this.AccessibleDescription = null;
            this.AccessibleName = null;
            resources.ApplyResources(this, "$this");
            this.BackgroundImage = null;
            this.Controls.Add(this.btnBrowse);
            this.Controls.Add(this.txtFolder);
            this.Controls.Add(this.rCustom);
            this.Controls.Add(this.rAppFolder);
            this.Controls.Add(this.rCommonAppData);
            this.Controls.Add(this.rAppData);
            this.FormBorderStyle = System.Windows.Forms.FormBorderStyle.FixedDialog;
            this.Icon = null;
            this.Name = "ConfigFolderForm";
            this.Controls.SetChildIndex(this.rAppData, 0);
            this.Controls.SetChildIndex(this.btnOK, 0);
            this.Controls.SetChildIndex(this.btnCancel, 0);
            this.Controls.SetChildIndex(this.rCommonAppData, 0);
            this.Controls.SetChildIndex(this.rAppFolder, 0);
            this.Controls.SetChildIndex(this.rCustom, 0);
            this.Controls.SetChildIndex(this.txtFolder, 0);
            this.Controls.SetChildIndex(this.btnBrowse, 0);
            this.ResumeLayout(false);
            this.PerformLayout();
        }

        private System.Windows.Forms.RadioButton rAppData;
        private System.Windows.Forms.RadioButton rCommonAppData;
        private System.Windows.Forms.RadioButton rAppFolder;
        private System.Windows.Forms.RadioButton rCustom;
        private System.Windows.Forms.TextBox txtFolder;
        private NETCommon.UI.Controls.Button btnBrowse;
    }
}
