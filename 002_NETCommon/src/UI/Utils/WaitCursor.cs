/*
 * Shows the wait cursor on a control for the life of the object and puts the previous cursor back
 * on Restore or Dispose, so it fits a using block.
 */
using System;
using System.Windows.Forms;

namespace NETCommon.UI.Utils
{
    public class WaitCursor : IDisposable
    {
        public WaitCursor(Control c)
        {
            control = c;
            cursor = c.Cursor;
            c.Cursor = Cursors.WaitCursor;
        }
        public void Restore()
        {
            if (cursor != null && control != null)
            {
                control.Cursor = cursor;
            }
            // Clearing both fields makes further Restore or Dispose calls do nothing.
            cursor = null;
            control = null;
        }
        public void Dispose()
        {
            Restore();
        }
        Control control = null;
        Cursor cursor = null;
    }
}
