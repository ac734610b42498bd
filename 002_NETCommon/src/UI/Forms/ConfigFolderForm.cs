/*
 * Lets the user choose where configuration is stored. Three radio buttons stand for fixed
 * placeholder strings, and a fourth stands for a custom folder that is typed or browsed into the
 * text box. The constructor maps an incoming string to a button, and Folder maps the selection
 * back to a string.
 */
using System;
using System.Windows.Forms;
using NETCommon.UI;
using System.IO;
using NETCommon.UI.Controls;
using NETCommon.UI.Utils;

namespace NETCommon.UI.Forms
{
    public partial class ConfigFolderForm : NETCommon.UI.Forms.BaseDialogForm
    {
        #region Ctor
        /// <summary>
        /// Initializes a new instance of the <see cref="ConfigFolderForm"/> class.
        /// </summary>
        public ConfigFolderForm(string folder)
            : base()
        {
            InitializeComponent();

            btnBrowse.Click += (sender, e) => 
            {
                string folderName = FileFolderSelection.SelectFolder();
                // An empty result leaves the text box unchanged.
                if (folderName != "") txtFolder.Text = folderName;
            };

            if (folder == null || folder == "") rAppData.Checked = true;
            else
            {
                // Matching is exact and case-sensitive, so any other spelling of a placeholder
                // opens as a custom folder with the text filled in.
                if (folder == "%USER_APPDATA_FOLDER%\\%APPNAME%") rAppData.Checked = true;
                else if (folder == "%COMMON_APPDATA_FOLDER%\\%APPNAME%") rCommonAppData.Checked = true;
                else if (folder == "%PROCESS_FOLDER%\\Configuration") rAppFolder.Checked = true;
                else
                {
                    rCustom.Checked = true;
                    txtFolder.Text = folder;
                }
            }
        }
        #endregion

        #region Properties
        public string Folder
        {
            get 
            {
                if (rAppData.Checked) return "%USER_APPDATA_FOLDER%\\%APPNAME%";
                else if(rCommonAppData.Checked) return "%COMMON_APPDATA_FOLDER%\\%APPNAME%";
                else if (rAppFolder.Checked) return "%PROCESS_FOLDER%\\Configuration";
                else
                {
                    return txtFolder.Text;
                }
            }
        }
        #endregion

        #region Events
        protected override void OnOK()
        {
            // Returning without calling the base leaves DialogResult unset, so the dialog stays
            // open. A custom folder must be non-empty, contain no invalid path characters and
            // already exist.
            if (rCustom.Checked && (txtFolder.Text == "" || txtFolder.Text.IndexOfAny(Path.GetInvalidPathChars()) >= 0 || !Directory.Exists(txtFolder.Text))) return;
 	        base.OnOK();
        }
        #endregion
    }
}
