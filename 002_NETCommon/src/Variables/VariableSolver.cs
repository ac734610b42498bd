using NETCommon.Shell;
using System.Collections.Specialized;
using System.Collections.Generic;
using System;

namespace NETCommon.Variables
{
    /// <summary>
    /// The $Solve() method replaces any variable series found in a template string using the variable values.
    /// Variables are in the %[variable_name]% format where variable name can be any string that is not empty.
    /// By default variables are case dependent, so if a variable name is %Host%, %host% will not be solved.
    /// You can also use the VariableSolver.VAR_VALUES indexer member for setting and getting variable values.
    /// </summary>
    public class VariableSolver
    {

        NameValueCollection vars;
        string varEncloseBegin = "%";
        string varEncloseEnd = "%";

        Dictionary<string, string> dictFolders = new Dictionary<string, string>();

        public VariableSolver()
        {
            vars = new NameValueCollection();
        }
        public VariableSolver(bool addStandardVariables)
            : this()
        {
            if (addStandardVariables)
            {
                vars.Add("WSNAME", System.Environment.MachineName);
                vars.Add("NTUSER", System.Environment.UserName);
                vars.Add("DATE", System.DateTime.Now.ToString("yyyy/MM/dd"));
                vars.Add("TIME", System.DateTime.Now.ToString("HH:mm:ss"));
            }
        }
        public VariableSolver(bool addStandardVariables, bool addStandardFolderVariables)
            : this(addStandardVariables)
        {
            if (addStandardFolderVariables)
            {
                dictFolders["PROCESS_FOLDER"] = this["PROCESS_FOLDER"] = Folders.GetCurrentProcessFolder();
                dictFolders["USER_APPDATA_FOLDER"] = this["USER_APPDATA_FOLDER"] = Folders.GetAppDataFolder();
                dictFolders["COMMON_APPDATA_FOLDER"] = this["COMMON_APPDATA_FOLDER"] = NETCommon.Shell.Folders.GetCommonAppDataFolder();
                dictFolders["MYDOCUMENTS_FOLDER"] = this["MYDOCUMENTS_FOLDER"] = Folders.GetMyDocumentsFolder();
                dictFolders["DESKTOP_FOLDER"] = this["DESKTOP_FOLDER"] = Folders.GetDesktopFolder();
                dictFolders["MAYCOMPUTER_FOLDER"] = this["MAYCOMPUTER_FOLDER"] = Folders.GetGalviVelFolder();
                dictFolders["TEMP_FOLDER"] = this["TEMP_FOLDER"] = Folders.GetTempFolder();
                dictFolders["PROGRAM_FILES_FOLDER"] = this["PROGRAM_FILES_FOLDER"] = Environment.GetFolderPath(Environment.SpecialFolder.ProgramFiles);
            }
        }

        public string Solve(string template, string replaceWith, bool replaceInvalidFileNameChars)
        {
            return Solve(template, replaceInvalidFileNameChars, replaceWith, true);
        }


        public string Solve(string template, bool replaceInvalidFileNameChars, string replacement, bool isFileName)
        {
            string retVal = template;
            
            foreach (string varName in vars.AllKeys)
            {
                string varValue = vars[varName];
                if (replaceInvalidFileNameChars)
                    varValue = FileName.ReplaceNotAllowed(varValue, replacement, dictFolders.ContainsKey(varName.ToUpper()) ? false : isFileName);
                retVal = retVal.Replace(varEncloseBegin + varName + varEncloseEnd, varValue);
            }
            return retVal;
        }

        public string Solve(string template)
        {
            return Solve(template, false, "", true);
        }

        /// <summary>
        /// Modifies the value of a user defined or built-in VAR variable
        /// </summary>
        /// <param name="name">Name of the variable to change</param>
        /// <param name="value">New value</param>
        public void SetVariable(string name, string value)
        {
            vars.Set(name, value);
        }

        public string this[string name]
        {
            set { SetVariable(name, value); }
            get { return vars[name]; }
        }

        public NameValueCollection NameValues
        {
            get { return vars; }
        }

        public void SetVariables(NameValueCollection variables)
        {
            foreach (string key in variables.AllKeys)
                SetVariable(key, variables[key]);
        }

    }
}
