using System.IO;
using System;
using System.Text;

namespace NETCommon.Logging
{
    /// <summary>
    /// Simple log class, writes a line to a log file.
    /// </summary>
    public class LogFile
    {
        string logFilePath;

        static char mainSeparatorChar = '-';
        static char secondarySeparatorChar = '-';
        static int separatorCount = 100;
        static string mainSeparator;
        static string secondarySeparator;
        static bool writeTimeStamp = true;

        static void BuildSeparators()
        {
            StringBuilder sb = new StringBuilder();
            StringBuilder sb2 = new StringBuilder();
            for (int i = 0; i < separatorCount; i++)
            {
                sb.Append(mainSeparatorChar);
                sb2.Append(secondarySeparatorChar);
            }
            mainSeparator = sb.ToString();
            secondarySeparator = sb2.ToString();
        }

        /// <summary>
        /// Returns a string that represents the current TimeStamp. Format is [yyyy/MM/dd HH:mm:ss]
        /// </summary>
        /// <returns>String representing the current TimeStamp.</returns>
        private static string LogTimeStamp()
        {
            DateTime now = DateTime.Now;
            return string.Format("[{0} {1}]", now.ToString("yyyy/MM/dd"), now.ToString("HH:mm:ss"));
        }

        static LogFile()
        {
            BuildSeparators();
        }

        /// <summary>
        /// Initializes a new instance of the LogFile class.
        /// </summary>
        /// <param name="logFolder">Path of the log file folder.</param>
        /// <param name="logFileName">Name of the log file including extension, e.g.: abc.log </param>
        public LogFile(string logFolder, string logFileName)
            : this(Path.Combine(logFolder, logFileName))
        {
        }
        /// <summary>
        /// Initializes a new instance of the LogFile class.
        /// </summary>
        /// <param name="logFilePath">Full path of the log file.</param>
        public LogFile(string logFilePath)
        {
            this.logFilePath = logFilePath;
            BuildSeparators();
        }

        /// <summary>
        /// Writes text to the log file. A new line is added at the end of the provided string.
        /// </summary>
        /// <param name="format">Text to write to the log file. The actual string written also has a TimeStamp in the beginning of the string.</param>
        /// <param name="args">Optional format arguments.</param>
        public void WriteLine(string format, params object[] args)
        {
            FileStream fs = null;
            StreamWriter sw = null;
            try
            {
                fs = new FileStream(logFilePath, FileMode.Append, FileAccess.Write);
                sw = new StreamWriter(fs);
                string line = writeTimeStamp ? LogTimeStamp() + format : format;
                if (args == null || args.Length == 0)
                    sw.WriteLine(line);
                else
                    sw.WriteLine(line, args);
            }
            catch
            {
            }
            finally
            {
                if (sw != null) sw.Close();
                if (fs != null) fs.Close();
            }
        }

        public void WriteLine(string format)
        {
            WriteLine(format, null);
        }

        public void WriteLine()
        {
            bool old = writeTimeStamp;
            writeTimeStamp = false;
            WriteLine("");
            writeTimeStamp = old;
        }

        public void WriteMainSeparator()
        {
            WriteLine(mainSeparator);
        }

        public void WriteSecondarySeparator()
        {
            WriteLine(secondarySeparator);
        }
        /// <summary>
        /// Clears all text from a log file.
        /// </summary>
        public void Clear()
        {
            FileStream fs = null;
            try
            {
                fs = new FileStream(logFilePath, FileMode.Truncate);
            }
            catch
            {
            }
            finally
            {
                if (fs != null) fs.Close();
            }
        }
        /// <summary>
        /// Gets the size of the log file in bytes.
        /// </summary>
        public long FileSize
        {
            get
            {
                try
                {
                    FileInfo fi = new FileInfo(logFilePath);
                    return fi.Length;
                }
                catch
                {
                    return 0;
                }
            }
        }
        /// <summary>
        /// Returns an array of all strings contained in the log file.
        /// </summary>
        /// <returns>Array of strings representing lines in the log file.</returns>
        public string[] ReadAllLines()
        {
            try
            {
                return File.ReadAllLines(logFilePath);
            }
            catch
            {
                return new string[0];
            }
        }

        public string ReadAllText()
        {
            try
            {
                return File.ReadAllText(logFilePath);
            }
            catch
            {
                return "";
            }
        }

        public string LogFilePath
        {
            get { return logFilePath; }
        }

    }
}
