/*
 * Path entry control made of a text box and a Browse button. Clicking Browse opens either a folder
 * dialog or a file dialog through FileFolderSelection, chosen by IsFolder, and writes the result
 * into the text box. Text and ReadOnly wrap the text box directly, so reading Text yields the path
 * currently shown.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;

using NETCommon.UI.Utils;

namespace NETCommon.UI.Controls
{
    public partial class FileFolderSelectionControl : UserControl
    {
        
        
        private bool isFolder = false;
        /// <summary>
        /// Passed unchanged to GetOpenFileName on each Browse click in file mode; ignored in folder
        /// mode.
        /// </summary>
        private string filter = "";
        public FileFolderSelectionControl() {
            InitializeComponent();
            // IsFolder and Filter are read at click time, so changes apply from the next click.
            // Folder mode passes the current text as the starting folder, while file mode passes
            // only the filter. An empty result leaves the text untouched.
            this.btnBrowse.Click += delegate(object sender, EventArgs e) {
                if (isFolder) {
                    string folder = NETCommon.UI.Utils.FileFolderSelection.SelectFolder(this.txtFileFolder.Text);
                    if (folder != "")
                        this.txtFileFolder.Text = folder;
                }
                else { 
                    string file = NETCommon.UI.Utils.FileFolderSelection.GetOpenFileName(filter);
                    if (file != "")
                        this.txtFileFolder.Text = file;
                }
            };
        }

        /// <summary>
        /// Only the text box becomes read-only; the Browse button can still replace the text.
        /// </summary>
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public bool ReadOnly {
            get { return this.txtFileFolder.ReadOnly; }
            set { this.txtFileFolder.ReadOnly = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public override string Text {
            get { return this.txtFileFolder.Text; }
            set { this.txtFileFolder.Text = value; }
        }

        [Browsable(true)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        public bool IsFolder {
            get { return isFolder; }
            set { isFolder = value; }
        }

        [DesignerSerializationVisibility(DesignerSerializationVisibility.Visible)]
        [Browsable(true)]
        public string Filter
        {
            get { return filter; }
            set { filter = value; }
        }
    }
}
