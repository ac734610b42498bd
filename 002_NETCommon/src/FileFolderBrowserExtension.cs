/*
 * A designer component that links a browse button to a text box. Clicking the button opens a
 * folder, open-file or save-file dialog according to Type. A chosen path is written into the text
 * box, and FileFolderSelected is then raised. Button, TextBox, Filter and Type are visible to
 * designer serialization so they can be set at design time. The Button setter moves the click
 * handler from the old button to the new one.
 */
using System;
using SCC = System.ComponentModel;
using SWF = System.Windows.Forms;

namespace NETCommon
{
    /// <summary>
    /// FileFolderBrowserExtension
    /// </summary>
    public class FileFolderBrowserExtension : SCC.Component
    {
        public FileFolderBrowserExtension()
        {
        }

        /// <summary>
        /// A null button is ignored. Removing with a new delegate works because delegates compare
        /// equal by target and method.
        /// </summary>
        void SetUpButton(bool setUp)
        {
            if (button == null) return;
            try
            {
                if (setUp) button.Click += new EventHandler(BrowseButtonCommand);
                else button.Click -= new EventHandler(BrowseButtonCommand);
            }
            catch { }
        }

        void BrowseButtonCommand(object sender, EventArgs e)
        {
            // TextBox must be set by the time the button is clicked; a missing TextBox or Button
            // makes the click throw instead of opening a dialog.
            if (textBox == null || button == null) throw new InvalidOperationException("Not all parameters were specified");
            string str = textBox.Text.Trim();
            string path = "";
            // Only the folder dialog is seeded with the trimmed text box contents; the file
            // dialogs start without it.
            if (Type == FileFolderBrowserExtensionType.BrowseFolder)
            {
                using (SWF.FolderBrowserDialog dlg = new SWF.FolderBrowserDialog())
                {
                    if (!string.IsNullOrEmpty(str)) dlg.SelectedPath = str;
                    if (dlg.ShowDialog() == SWF.DialogResult.OK) path = dlg.SelectedPath;
                }
            }
            else
            {
                SWF.FileDialog dlg = null;
                if (Type == FileFolderBrowserExtensionType.OpenFile)
                {
                    // Multiselect is off, so FileNames below holds the single chosen file.
                    dlg = new SWF.OpenFileDialog() { Filter = filter, Multiselect = false };
                }
                else if (Type == FileFolderBrowserExtensionType.SaveFile)
                {
                    dlg = new SWF.SaveFileDialog { Filter = filter };
                }
                using (dlg)
                    if (dlg.ShowDialog() == SWF.DialogResult.OK) path = dlg.FileNames[0];
            }
            // A cancelled dialog leaves path empty, so the text box is not touched and no event
            // fires.
            if (!string.IsNullOrEmpty(path))
            {
                textBox.Text = path;
                FireFileFolderSelected();
            }
        }

        private SWF.Button button = null;
        private SWF.TextBox textBox = null;
        private string filter = "";
        /// <summary>
        /// Open-file is the mode used when Type is never set.
        /// </summary>
        private FileFolderBrowserExtensionType type = FileFolderBrowserExtensionType.OpenFile;

        /// <summary>
        /// button
        /// </summary>
        [SCC.DesignerSerializationVisibility(SCC.DesignerSerializationVisibility.Visible)]
        public SWF.Button Button
        {
            get { return button; }
            set
            {
                // Detach from the current button before replacing it, so an old button no longer
                // opens dialogs for this component.
                SetUpButton(false);
                button = value;
                SetUpButton(true);
            }
        }

        /// <summary>
        /// textbox
        /// </summary>
        [SCC.DesignerSerializationVisibility(SCC.DesignerSerializationVisibility.Visible)]
        public SWF.TextBox TextBox
        {
            get { return textBox; }
            set { textBox = value; }
        }

        /// <summary>
        /// filter
        /// </summary>
        [SCC.DesignerSerializationVisibility(SCC.DesignerSerializationVisibility.Visible)]
        public string Filter
        {
            get { return filter; }
            set { filter = value; }
        }

        /// <summary>
        /// type
        /// </summary>
        [SCC.DesignerSerializationVisibility(SCC.DesignerSerializationVisibility.Visible)]
        public FileFolderBrowserExtensionType Type
        {
            get { return type; }
            set { type = value; }
        }

        private EventHandler fileFolderSelectedHandlers = null;
        /// <summary>
        /// fired when file/folder selected
        /// </summary>
        public event EventHandler FileFolderSelected
        {
            add { fileFolderSelectedHandlers += value; }
            remove { fileFolderSelectedHandlers -= value; }
        }

        /// <summary>
        /// handler to fire FileFolderSelected
        /// </summary>
        /// <param name="sender"></param>
        /// <param name="e"></param>
        protected virtual void OnFileFolderSelected(object sender, EventArgs e)
        {
            // The delegate is copied to a local before the null check, so an unsubscribe between
            // the check and the call does not leave a null delegate to invoke. Subscriber
            // exceptions are swallowed.
            try { EventHandler handlers = fileFolderSelectedHandlers; if (handlers != null) handlers(sender, e); }
            catch { }
        }

        private void FireFileFolderSelected()
        {
            OnFileFolderSelected(this, new EventArgs());
        }
    }
}
