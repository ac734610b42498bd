/*
 * Makes a NumericUpDown select all of its text when it gains focus or is clicked with the mouse.
 * Typing then replaces the whole value instead of inserting into it.
 */
using System;
using SD = System.Drawing;
using System.Windows.Forms;

namespace NETCommon
{
    #region UpdownExtensions

    /// <summary>
    /// UpdownExtensions
    /// </summary>
    public class UpdownExtensions
    {
        public static void EnableSelectAllOnFocus(NumericUpDown upd)
        {
            // Each call attaches new handlers, so calling it twice on the same control runs the
            // selection twice. Exceptions inside the handlers are swallowed.
            upd.GotFocus += new EventHandler((sender, e) =>
            {
                try
                {
                    NumericUpDown updSender = sender as NumericUpDown;
                    string text = updSender.Text;
                    updSender.Select(0, text.Length);
                }
                catch { }
            });

            // Clicking also selects the text, because a click on a control that already has focus
            // raises no new focus event.
            upd.MouseClick += new MouseEventHandler((sender, e) =>
            {
                try
                {
                    NumericUpDown updSender = sender as NumericUpDown;
                    string text = updSender.Text;
                    updSender.Select(0, text.Length);
                }
                catch { }
            });
        }
    }
    #endregion

}
