/*
 * Static helpers that resolve well-known locations: the entry assembly, the process executable and
 * their folders, per-user and shared application data, documents, desktop, temp, and a fixed
 * subfolder of the common program files folder that can be created on demand. ReplaceFolderVars
 * expands %NAME% placeholders in a template into these same paths.
 */
using System;
using System.IO;
using System.Reflection;
using System.Windows.Forms;

namespace NETCommon.Shell
{
    public static class Folders
    {
        public static String GetEntryAssemblyPath()
        {
            return new Uri(Assembly.GetEntryAssembly().GetName().CodeBase).LocalPath;
        }

        public static String GetEntryAssemblyFolder()
        {
            return Path.GetDirectoryName(GetEntryAssemblyPath());
        }

        public static String GetCurrentProcessFolder()
        {
            return Path.GetDirectoryName(GetCurrentProcessPath());
        }

        /// <summary>
        /// Takes the full path of the process's main module, which is the host executable and can
        /// differ from the entry assembly.
        /// </summary>
        public static String GetCurrentProcessPath()
        {
            return System.Diagnostics.Process.GetCurrentProcess().MainModule.FileName;
        }

        public static String GetAppDataFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.ApplicationData);
        }

        public static String GetCommonAppDataFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.CommonApplicationData);
        }

        public static String GetMyDocumentsFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.Personal);
        }

        public static String GetDesktopFolder()
        {
            return Environment.GetFolderPath(Environment.SpecialFolder.DesktopDirectory);
        }

        /// <summary>
        /// Appends a fixed folder name to the common program files folder. With create set, it
        /// creates the folder if it is missing; the path is returned either way.
        /// </summary>
        public static String GetGalviVelFolder(bool create)
        {
            String folder = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles)  + "\\GalviVel";
            if (create && !Directory.Exists(folder))
                Directory.CreateDirectory(folder);

            return folder;
        }

        /// <summary>
        /// Never creates the folder.
        /// </summary>
        public static String GetGalviVelFolder()
        {
            return GetGalviVelFolder(false);
        }

        /// <summary>
        /// GetTempPath returns a path ending in a separator, unlike the other getters here.
        /// </summary>
        public static String GetTempFolder()
        {
            return Path.GetTempPath();
        }

        /// <summary>
        /// Replaces each exact, case-sensitive token with its path and leaves unknown tokens
        /// unchanged. Every path is looked up on each call, even for tokens the template does not
        /// contain. For example, "%TEMP_FOLDER%log.txt" becomes the temp path directly followed by
        /// "log.txt".
        /// </summary>
        public static String ReplaceFolderVars(String template)
        {
            return template.Replace("%PROCESS_PATH%", GetCurrentProcessPath())
                           .Replace("%PROCESS_FOLDER%", GetCurrentProcessFolder())
                           .Replace("%USER_APPDATA_FOLDER%", GetAppDataFolder())
                           .Replace("%COMMON_APPDATA_FOLDER%", GetCommonAppDataFolder())
                           .Replace("%MYDOCUMENTS_FOLDER%", GetMyDocumentsFolder())
                           .Replace("%DESKTOP_FOLDER%", GetDesktopFolder())
                           .Replace("%GALVIVEL_FOLDER%", GetGalviVelFolder())
                           .Replace("%TEMP_FOLDER%", GetTempFolder())
                           .Replace("%PROGRAM_FILES_FOLDER%", Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles));
        }
    }
}
