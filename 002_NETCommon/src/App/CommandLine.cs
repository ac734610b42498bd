using System;
using System.Collections.Generic;
using System.Globalization;

namespace NETCommon.App
{
    /// <summary>
    /// Defines a command line reader.
    /// </summary>
    public class CommandLine
    {
        private string[] args;
        private Dictionary<string, string> values;
        private char sep = '/';

        /// <summary>
        /// Creates a new instance of the CommandLine from the command line.
        /// </summary>
        /// <param name="args"></param>
        public CommandLine(string[] args, char sep)
        {
            this.args = args;
            this.sep = sep;

            this.values = new Dictionary<string, string>();

            foreach (string arg in args)
            {
                //-c=true
                string[] vs = arg.Split(new char[] { '=' }, 2, StringSplitOptions.RemoveEmptyEntries);
                if (vs.Length == 0)
                    continue;

                string key = vs[0].TrimStart(new char[] { sep }).ToLower();
                // can be c and true
                values[key] = vs.Length > 1 ? vs[1].Trim(new char[] { '\"' }) : "";
            }
        }

        /// <summary>
        /// Initializes from args with delimiter '/'.
        /// </summary>
        /// <param name="args"></param>
        public CommandLine(string[] args) : this(args, '/') { }

        /// <summary>
        /// Gets whether the option key was supplied.
        /// </summary>
        /// <param name="key"></param>
        /// <returns></returns>
        public bool IsOptionExists(string key)
        {
            return values.ContainsKey(key.ToLower());
        }

        /// <summary>
        /// Gets the specified value.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public object GetOption(string key, object defaultValue)
        {
            string val = null;
            return values.TryGetValue(key.ToLower(), out val) ? val : defaultValue;
        }

        /// <summary>
        /// Gets the value as string.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public string GetString(string key, string defaultValue)
        {
            return Convert.ToString(GetOption(key, defaultValue));
        }

        /// <summary>
        /// Gets this option as int32 value.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public int GetInt32(string key, int defaultValue)
        {
            return Convert.ToInt32(GetOption(key, defaultValue));
        }

        /// <summary>
        /// Gets this option as DateTime value.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public DateTime GetDateTime(string key, DateTime defaultValue)
        {
            return Convert.ToDateTime(GetOption(key, defaultValue));
        }

        /// <summary>
        /// Gets this option as Enum value.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public Enum GetEnum(string key, Enum defaultValue)
        {
            return (Enum)Enum.Parse(defaultValue.GetType(), GetString(key, defaultValue.ToString()), true);
        }

        /// <summary>
        /// Gets the argument as float.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public float GetFloat(string key, float defaultValue)
        {
            return (float)Convert.ToDouble(GetOption(key, defaultValue), CultureInfo.InvariantCulture);
        }

        /// <summary>
        /// Gets the argument as bool.
        /// </summary>
        /// <param name="key"></param>
        /// <param name="defaultValue"></param>
        /// <returns></returns>
        public bool GetBool(string key, bool defaultValue)
        {
            // A bare flag such as /log is stored as "" and reads as true.
            object value = GetOption(key, defaultValue);
            return "".Equals(value) || Convert.ToBoolean(value, CultureInfo.InvariantCulture);
        }
    }
}
