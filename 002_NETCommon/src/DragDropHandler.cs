/*
 * Turns a WinForms control into a file drop target and reports dropped file paths through its Drop
 * event. The constructor enables AllowDrop and attaches one handler to both DragEnter and
 * DragOver. That handler accepts a drag only when every file matches the allowed extension list.
 * The drop handler reads the file list, raises Drop with it, and marks the operation as a copy.
 */
using System;
using System.Collections.Generic;
using SCO = System.ComponentModel;
using System.Windows.Forms;
using SIO = System.IO;

namespace NETCommon
{
    public class DragDropHandlerEventArgs : EventArgs
    {
        private string[] files = null;
        public DragDropHandlerEventArgs(string[] files)
        {
            this.files = files;
        }

        public string[] Files
        {
            get { return files; }
        }

    }

    /// <summary>
    /// handler - drop
    /// </summary>
    public class DragDropHandler
    {
        // set up the handler on drag events of specified control
        // the control can only accept the drop with specified extesions
        public DragDropHandler(Control c, string[] allowedExts)
        {
            // DragOver uses the same check as DragEnter, so the effect is re-evaluated as the
            // cursor moves over the control.
            c.DragEnter += new DragEventHandler(c_DragEnter);
            c.DragOver += new DragEventHandler(c_DragEnter);
            c.DragDrop += new DragEventHandler(c_DragDrop);
            c.AllowDrop = true;
            // Extensions are stored lowercased and are compared against file extensions with the
            // leading dot stripped. So "JPG" matches "a.Jpg", but ".jpg" never matches anything.
            foreach (string ext in allowedExts)
                this.allowedExts.Add(ext.ToLower());
        }

        private void c_DragDrop(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                try
                {
                    string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                    // The drop handler does not re-check extensions; it relies on the enter/over
                    // check having refused unsupported drags.
                    FireDrop(files);
                    e.Effect = DragDropEffects.Copy;
                }
                catch { }
            }
        }

        private void c_DragEnter(object sender, DragEventArgs e)
        {
            if (e.Data.GetDataPresent(DataFormats.FileDrop))
            {
                try
                {
                    string[] files = (string[])e.Data.GetData(DataFormats.FileDrop);
                    // An empty list accepts files of any extension.
                    if (allowedExts.Count > 0)
                    {
                        foreach (string file in files)
                        {
                            string ext = SIO.Path.GetExtension(file).ToLower().TrimStart(new char[] { '.' });
                            // A single disallowed file rejects the whole drag, because it returns
                            // before the Copy effect is set.
                            if (!allowedExts.Contains(ext)) return;
                        }
                    }
                    e.Effect = DragDropEffects.Copy;
                }
                catch { }
            }
        }

        private List<string> allowedExts = new List<string>();

        private EventHandler<DragDropHandlerEventArgs> dropHandlers = null;
        public event EventHandler<DragDropHandlerEventArgs> Drop
        {
            add { dropHandlers += value; }
            remove { dropHandlers -= value; }
        }

        protected virtual void OnDrop(DragDropHandlerEventArgs e)
        {
            // Exceptions thrown by subscribers are swallowed, so a failing handler does not
            // propagate out of the drag-drop callback.
            try { if (dropHandlers != null) dropHandlers(this, e); }
            catch { }
        }
        private void FireDrop(string[] files)
        {
            OnDrop(new DragDropHandlerEventArgs(files));
        }

    }

}
