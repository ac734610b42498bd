/*
 * Holds application-wide state in static fields. The static constructor loads the exe
 * configuration file and its "AppConfig" section once. Init stores the parsed command line, the
 * message box caption and the application name. Init should run before ExpandedConfigFolder, the
 * auto-start methods and the title helpers, because they read the name and caption it stores. The
 * config folder is read from and written to the section, and SaveConfiguration writes the file
 * back. Auto-start is a value named after the application under the machine-wide Run registry key.
 */
using System;
using System.Reflection;
using System.IO;
using System.Configuration;
using Microsoft.Win32;
using NETCommon.UI.Forms;

namespace NETCommon.App
{
    public class NETApplication
    {
        static Configuration config;
        static AppConfigSection appConfigSection;
        static CommandLine commandLine;

        static string applicationName;

        /// <summary>
        /// Load failures are swallowed, which leaves config or appConfigSection null; ConfigFolder
        /// then reads as an empty string and SaveConfiguration does nothing.
        /// </summary>
        static NETApplication()
        {
            try
            {
                config = ConfigurationManager.OpenExeConfiguration(NETCommon.Shell.Folders.GetEntryAssemblyPath());
                appConfigSection = config.GetSection("AppConfig") as AppConfigSection;
            }
            catch { }
        }

        /// <summary>
        /// Returns false only when the user cancels the folder dialog; a missing section or a
        /// folder already set returns true without asking. An empty folder in the section opens the
        /// dialog, and the chosen folder is written to the file at once.
        /// </summary>
        public static bool Init(string[] args, string appTitle, string appName)
        {
            commandLine = new CommandLine(args);

            UI.Utils.AppMessageBox.Caption = appTitle;
            applicationName = appName;

            if (appConfigSection!=null && appConfigSection.ConfigFolder == "")
            {
                ConfigFolderForm form = new ConfigFolderForm(string.Empty);
                if (form.ShowDialog() != System.Windows.Forms.DialogResult.OK)
                    return false;
                appConfigSection.ConfigFolder = form.Folder;
                // This runs only with a non-null section, which can only come from a loaded
                // config, so Configuration is not null here.
                Configuration.Save();
            }

            return true;
        }

        #region Properties
        public static Configuration Configuration
        {
            get { return config; }
        }

        public static AppConfigSection AppConfigSection
        {
            get { return appConfigSection; }
        }

        public static CommandLine CommandLine
        {
            get { return commandLine; }
        }

        public static string ConfigFolder
        {
            get
            {
                if (appConfigSection != null)
                    return appConfigSection.ConfigFolder;
                return "";
            }
            set
            {
                if (appConfigSection != null)
                    appConfigSection.ConfigFolder = value;
            }
        }

        /// <summary>
        /// Folder variables are expanded first, then %APPNAME% is replaced with the name given to
        /// Init; for example, the name Tool turns %APPNAME% into Tool.
        /// </summary>
        public static string ExpandedConfigFolder
        {
            get
            {
                return Shell.Folders.ReplaceFolderVars(ConfigFolder).Replace(
                    "%APPNAME%", applicationName);
            }
        }
        #endregion

        #region Methods
        public static void SaveConfiguration()
        {
            if (config != null)
                config.Save();
        }

        public static bool ActivateAnotherInstance(string eventName, IntPtr hwnd)
        {
            return OneInstance.ActivateAnotherInstance(eventName,
                hwnd);
        }

        /// <summary>
        /// expand selects ExpandedConfigFolder instead of the raw value; create builds the
        /// directory and any missing parents, and does nothing if it already exists.
        /// </summary>
        public static string GetConfigFolder(bool expand, bool create)
        {
            string tmp = expand ? ExpandedConfigFolder : ConfigFolder;
            if (create)
                Directory.CreateDirectory(tmp);
            return tmp;
        }

        /// <summary>
        /// Returns false, with autoStart left false, when the registry read or the comparison
        /// throws; otherwise autoStart is true only when the stored path matches this process path,
        /// ignoring case.
        /// </summary>
        public static bool GetAutoStart(out bool autoStart)
        {
            autoStart = false;
            try
            {
                string val = Registry.GetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run",
                    applicationName, "") as string;
                autoStart = val.ToLower() ==
                    Shell.Folders.GetCurrentProcessPath().ToLower();
                return true;
            }
            catch { return false; }
        }

        /// <summary>
        /// Writes or deletes the value named after the application; the inner catch ignores a
        /// failed delete, such as a value that is not there, while any other failure returns false.
        /// </summary>
        public static bool SetAutoStart(bool autoStart)
        {
            try
            {
                if (autoStart)
                {
                    Registry.SetValue("HKEY_LOCAL_MACHINE\\SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run",
                        applicationName, Shell.Folders.GetCurrentProcessPath());
                }
                else
                {
                    RegistryKey key = Registry.LocalMachine.OpenSubKey(
                        "SOFTWARE\\Microsoft\\Windows\\CurrentVersion\\Run", true);
                    try
                    {
                        key.DeleteValue(applicationName);
                    }
                    catch { }
                    key.Close();
                }
                return true;
            }
            catch (Exception) { return false; }
        }

        public static string GetVersion()
        {
            try
            {
                return Assembly.GetEntryAssembly().GetName().Version.ToString(3);
            }
            catch { return ""; }
        }

        public static string GetAppTitleWithVersion()
        {
            return UI.Utils.AppMessageBox.Caption +
                " (v" + GetVersion() + ")";
        }
        #endregion
    }
}
