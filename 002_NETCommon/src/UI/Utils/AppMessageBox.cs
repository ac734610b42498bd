using System.Windows.Forms;

namespace NETCommon.UI.Utils
{
    public static class AppMessageBox
    {

        public static string Caption
        {
            get { return title; }
            set { title = value; }
        }

        /// <summary>
        /// The method you use to display message as it allows you to customize windows dialog.
        /// </summary>
        /// <param name="title">Window title of dialog</param>
        /// <param name="text">Dialog text</param>
        /// <param name="buttons">Dialog buttons</param>
        /// <param name="icons">Dialog icons</param>
        /// <returns>Dialog result</returns>
        public static DialogResult DisplayMessage(string title, string text, MessageBoxButtons buttons, MessageBoxIcon icons)
        {
            return MessageBox.Show(text,
                title, buttons, icons);
        }

        /// <summary>
        /// Displays a message dialog with predefined settings and title.
        /// </summary>
        /// <param name="message">Text to display</param>
        /// <returns>Dialog result</returns>
        public static DialogResult DisplayMessage(string message)
        {
            return DisplayMessage(title, message, MessageBoxButtons.OK, MessageBoxIcon.Information);
        }
        /// <summary>
        /// Displays a warning dialog with predefined settings and title.
        /// </summary>
        /// <param name="warning">Text to display</param>
        public static void DisplayWarning(string warning)
        {
            DisplayMessage(title, warning, MessageBoxButtons.OK, MessageBoxIcon.Warning);
        }

        /// <summary>
        /// Displays an ask dialog with predefined settings and title.
        /// </summary>
        /// <param name="question">Text to display</param>
        /// <returns>Dialog result</returns>
        public static DialogResult AskYesNo(string question)
        {
            return DisplayMessage(title, question, MessageBoxButtons.YesNo, MessageBoxIcon.Question);
        }

        /// <summary>
        /// Displays an error message dialog with predefined settings and title.
        /// </summary>
        /// <param name="error">Text to display</param>
        public static void DisplayError(string error)
        {
            DisplayMessage(title, error, MessageBoxButtons.OK, MessageBoxIcon.Error);
        }

        /// <summary>
        /// Displays an error in details dialog with predefined settings and title.
        /// </summary>
        /// <param name="ex">Exception to parse</param>
        public static void DisplayError(System.Exception ex)
        {
            DisplayError(ex.Message);
        }


        /// <summary>
        /// Displays an error in details dialog with predefined settings and title.
        /// </summary>
        /// <param name="error">Text to display</param>
        /// <param name="ex">Exception to parse</param>
        public static void DisplayError(string error, System.Exception ex)
        {
            DisplayError(error + "\r\n\r\n" + ex.Message);            
        }

        private static string title = "";
    }
}
