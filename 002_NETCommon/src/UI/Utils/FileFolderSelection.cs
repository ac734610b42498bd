/*
 * Static wrappers that show the standard open-file, save-file and folder-browser dialogs modally
 * and return the chosen paths. Each shorter overload passes null, or "" for folders, down to the
 * fullest overload. A null argument leaves that dialog setting at its default. Cancelling never
 * throws: GetOpenFileNames returns an empty array, and every other method returns "", so callers
 * test for empty rather than null.
 */
using System.Windows.Forms;

namespace NETCommon.UI.Utils
{
    /// <summary>
    /// FileFolderSelection 
    /// </summary>
    public static class FileFolderSelection
    {
        /// <summary>
        /// GetOpenFileNames
        /// </summary>
        public static string[] GetOpenFileNames(string filter, string initialFolder, string initialFileName, bool multiselect)
        {
            // A new dialog is created on every call, so no filter or folder carries over between
            // calls.
            using (OpenFileDialog ofd = new OpenFileDialog())
            {
                ofd.Multiselect = multiselect;

                // Each null check below leaves the dialog's own default in place instead of assigning
                // null.
                if (initialFolder != null)
                    ofd.InitialDirectory = initialFolder;

                if (initialFileName != null)
                    ofd.FileName = initialFileName;

                if (filter != null)
                    ofd.Filter = filter;

                // Any result other than OK, such as Cancel, gives an empty array instead of null, so
                // callers can always read Length.
                if (ofd.ShowDialog() != DialogResult.OK)
                    return new string[] { };

                // With multiselect, FileNames holds every selected path; without it, it holds exactly
                // one.
                return ofd.FileNames;
            }
        }

        /// <summary>
        /// GetOpenFileName
        /// </summary>
        public static string GetOpenFileName(string filter, string initialFolder, string initialFileName)
        {
            // Multiselect is false here, so the array has either no entries (cancel) or one entry.
            string[] filenames = GetOpenFileNames(filter, initialFolder, initialFileName, false);
            if (filenames.Length == 0)
                return "";
            else
                return filenames[0];
        }

        /// <summary>
        /// GetOpenFileName
        /// </summary>
        public static string GetOpenFileName(string filter, string initialFolder)
        {
            // Chained overloads each fill one more trailing argument with null, ending in the
            // three-argument version.
            return GetOpenFileName(filter, initialFolder, null);
        }

        /// <summary>
        /// GetOpenFileName
        /// </summary>
        public static string GetOpenFileName(string filter)
        {
            return GetOpenFileName(filter, null);
        }

        /// <summary>
        /// GetOpenFileName
        /// </summary>
        public static string GetOpenFileName()
        {
            return GetOpenFileName(null);
        }


        /// <summary>
        /// GetSaveFileName
        /// </summary>
        public static string GetSaveFileName(string filter, string initialFolder, string initialFileName)
        {
            using (SaveFileDialog sfd = new SaveFileDialog())
            {
                if (filter != null)
                    sfd.Filter = filter;
                if (initialFolder != null)
                    sfd.InitialDirectory = initialFolder;
                if (initialFileName != null)
                    sfd.FileName = initialFileName;

                // Cancel or any other non-OK result gives "", the same value the open methods use.
                if (sfd.ShowDialog() != DialogResult.OK)
                    return "";

                // A save dialog allows only one selection, so FileNames[0] is the chosen path.
                return sfd.FileNames[0];
            }
        }

        /// <summary>
        /// GetSaveFileName
        /// </summary>
        public static string GetSaveFileName(string filter, string initialFolder)
        {
            return GetSaveFileName(filter, initialFolder, null);
        }

        /// <summary>
        /// GetSaveFileName
        /// </summary>
        public static string GetSaveFileName(string filter)
        {
            return GetSaveFileName(filter, null);
        }

        /// <summary>
        /// GetSaveFileName
        /// </summary>
        public static string GetSaveFileName()
        {
            return GetSaveFileName(null);
        }

        /// <summary>
        /// SelectFolder
        /// </summary>
        public static string SelectFolder(string initialFolder)
        {
            using (FolderBrowserDialog fbd = new FolderBrowserDialog())
            {
            
                // Both null and "" skip SelectedPath, so the parameterless overload, which passes "",
                // opens at the dialog's default location.
                if ((initialFolder != null) && (initialFolder!=""))
                    fbd.SelectedPath = initialFolder;
            
                if (fbd.ShowDialog() != DialogResult.OK)
                    return "";

                return fbd.SelectedPath;
            }
        }

        /// <summary>
        /// SelectFolder
        /// </summary>
        public static string SelectFolder()
        {
            return SelectFolder("");
        }
    }
}
