/*
 * Parses command-line options, checks them in a fixed order, and runs one PDF/A conversion of the
 * source into a temporary file. Main returns 2 at the first failed check and otherwise passes the
 * paths to Process. Process configures and runs the converter and gets the compliance status from
 * IsPdfa. It copies the result to the destination only when that status is true, and then counts
 * warnings, corrected errors and uncorrected errors from the converter's error list. LogWriter
 * then writes those counts and messages as one report block per run.
 */
using System;
using System.Collections.Generic;
using System.Text;
using System.IO;

namespace pdfa
{
    class Program
    {

        /// <summary>
        /// Exit codes returned by Main and Process; PrintUsage lists the same three values.
        /// </summary>
        private const int RetCodeSuccess      = 0;
        private const int RetCodeError        = 1;
        private const int RetCodeInvalidOption = 2;

        static Program()
        {
            NETCommon.App.CommonComponentPolicy.Current.Init(); //The .NET framework will call this static method before calling Main.
        }

        static int Main(string[] args)
        {
            // With no arguments at all, console usage is printed and the run ends as an invalid
            // option, before any license or file check.
            if (args.Length == 0)
            {
                PrintUsage();
                return RetCodeInvalidOption;
            }

            NETCommon.App.CommandLine cmdLine = new NETCommon.App.CommandLine(args);

            bool validate = cmdLine.IsOptionExists("c");
            bool convert = cmdLine.IsOptionExists("v");

            string src    = cmdLine.GetString("src", "");
            string dst    = cmdLine.GetString("dst", "");
            string log    = cmdLine.GetString("log", "");

            // appendLog is true for /log with or without a path, while logAppend comes from /la;
            // both are reconciled below.
            bool appendLog = cmdLine.IsOptionExists("log");
            bool logAppend = cmdLine.IsOptionExists("la");

            convert = false;
            validate = true;

            // /? is honoured before the license and option checks, shows the usage resource in a
            // dialog and exits with 0.
            if (cmdLine.IsOptionExists("?"))
            {
                System.Windows.Forms.MessageBox.Show(Properties.Resources.converter_usage, "PDFA Converter", System.Windows.Forms.MessageBoxButtons.OK, System.Windows.Forms.MessageBoxIcon.Information);
                return RetCodeSuccess;
            }

            // The license is unlocked only when Test succeeds; a failed Test stops the run only on
            // the convert path.
            if (Test())
            {
                PdfNET.License.Unlock();
            }
            else if (convert)
            {
                PrintError("No license");
                return RetCodeError;
            }

            // Exactly one of the two mode flags must be set; neither or both is rejected as an
            // invalid option.
            if (!validate && !convert)
            {
                PrintError("Invalid option");
                return RetCodeInvalidOption;
            }

            if (validate && convert)    
            {
                PrintError("Invalid option");
                return RetCodeInvalidOption;
            }

            if (!cmdLine.IsOptionExists("src"))
            {
                PrintError("Invalid option");
                return RetCodeInvalidOption;
            }

            // The file must exist, not just be named, so a /src with a missing file returns 2
            // rather than failing later in the converter.
            if (!NETCommon.Shell.FileName.SafeFileExists(src))
            {
                PrintError("The source PDF document was not specified or does not exist");
                return RetCodeInvalidOption;
            }

            if (validate)
            {
                if (String.IsNullOrEmpty(dst))
                {
                    PrintError("The destination PDF file path was not specified or does not exist");
                    return RetCodeInvalidOption;
                }

                // Comparison ignores letter case, so "Out.pdf" and "out.pdf" count as the same
                // path and are rejected.
                if (dst.ToLower() == src.ToLower())
                {
                    PrintError("The destination PDF file path should be different than the sourc PDF file path");
                    return RetCodeInvalidOption;
                }
            }

            // /la needs an explicit log path; a bare /log followed by /la is also rejected because
            // the path is still empty.
            if (logAppend && String.IsNullOrEmpty(log))
            {
                PrintError("Invalid option");
                return RetCodeInvalidOption;
            }

            if (appendLog)
            {
                if (String.IsNullOrEmpty(log))
                {
                    // The default log sits beside the destination, or the source when not
                    // validating, e.g. "C:\out\a.pdf" gives "C:\out\a.log", and it is always
                    // overwritten.
                    log = Path.ChangeExtension(validate ? dst : src, "log");
                    logAppend = false;
                }
            }
            else
                logAppend = false;

            int retVal = RetCodeSuccess;

            if (validate)
            {
                retVal = Process(src, dst, log, logAppend);
            }
            else
            {
                // An empty destination tells Process not to copy the result and to judge
                // compliance strictly.
                retVal = Process(src, "", log, logAppend);
            }

            return retVal;
        }

        static void PrintError(string error)
        {
            Console.WriteLine(error);
        }

        static void PrintUsage()
        {
            Console.WriteLine("pdfa - Converter");
            Console.WriteLine("----------------------------");
            Console.WriteLine("Usage");
            Console.WriteLine(" pdfaconverter options /src=[\"]<source_pdf_file_path>[\"] /dst=[\"]<destination_pdf_file_path>[\"] [/log[=[\"]<log_file_path>[\"]]]");
            Console.WriteLine(" /la: Valid only if the log file path is specified. If this option is not specified the log will be overwritten.");
            Console.WriteLine("Notes");
            Console.WriteLine(" /log: If the path is not specified the log file name will be the name of the source PDF document with the .log extension");
            Console.WriteLine("Return Codes");
            Console.WriteLine(" 0: success");
            Console.WriteLine(" 1: error");
            Console.WriteLine(" 2: invalid option");
        }

        /// <summary>
        /// Every fix below follows the optimized flag except stream recompression, which stays off
        /// either way; Process always passes true.
        /// </summary>
        static void ConfigureConverter(PdfNET.Pdfa.PdfAConverter conv, bool optimized)
        {
            conv.ConverterOptions.ColorOptions.AdjustColorSpace = optimized;
            conv.ConverterOptions.FontOptions.EmbedTrueTypeFonts = optimized;
            conv.ConverterOptions.FontOptions.ReplaceStdType1 = optimized;
            conv.ConverterOptions.OtherOptions.AdjustAnnotations = optimized;
            conv.ConverterOptions.OtherOptions.AdjustBookmarks = optimized;
            conv.ConverterOptions.OtherOptions.AdjustExtGState = optimized;
            conv.ConverterOptions.OtherOptions.RecompressStreams = false;
            conv.ConverterOptions.OtherOptions.RemoveAdditionalActions = optimized;
            conv.ConverterOptions.OtherOptions.RemoveEmbeddedFiles = optimized;
            conv.ConverterOptions.OtherOptions.RemoveJavaScript = optimized;
            conv.ConverterOptions.OtherOptions.RemoveNotAllowedActions = optimized;
            conv.ConverterOptions.OtherOptions.RemoveNotAllowedAnnotations = optimized;
            conv.ConverterOptions.OtherOptions.RemoveOptionalContent = optimized;
            conv.ConverterOptions.OtherOptions.RemoveTransparency = optimized;
        }
        
        /// <summary>
        /// Returns 0 when the converted file is judged PDF/A (and copied, if dst is set) and 1
        /// otherwise or on any exception. The log is written after the try block, so it is produced
        /// even when conversion throws.
        /// </summary>
        static int Process(string src, string dst, string log, bool appendLog)
        {
            int retVal = RetCodeSuccess;

            string tmpFile = NETCommon.Shell.FileName.GetTempFile("pdf");

            // A non-empty dst both enables the copy and relaxes IsPdfa so that corrected errors
            // are accepted.
            bool hasDestination = !String.IsNullOrEmpty(dst);
            bool converted = false;
            Exception ex = null;

            List<string> errors = new List<string>();

            PdfNET.Pdfa.PdfAConverter conv = new PdfNET.Pdfa.PdfAConverter();

            try
            {
                ConfigureConverter(conv, true);

                conv.PdfExportSettings.KeepOriginalMetadata = true;
                conv.Convert(src, tmpFile);

                converted = IsPdfa(conv, !hasDestination);
                retVal = (converted) ? RetCodeSuccess : RetCodeError;

                if ((hasDestination) && (converted))
                {
                    // The copy overwrites an existing destination, and it happens before the
                    // finally block deletes the temporary file.
                    File.Copy(tmpFile, dst, true);
                }
            }
            catch (Exception exc)
            {
                retVal = RetCodeError;
                ex = exc;
            }
            finally
            {
                // The temporary file is removed whether conversion succeeded, failed or threw.
                NETCommon.Shell.FileName.SafeDeleteFile(tmpFile);
            }
            
            int warnings = 0;
            int unfixables = 0;
            int fixables = 0;

            // Each converter error is logged as a message and counted exactly once, either as a
            // warning or, for non-warnings, as fixable when Corrected is set and unfixable
            // otherwise.
            foreach (PdfNET.Pdfa.PdfAException err in conv.Errors)
            {
                string msg = String.Format("{0}: {1}", ((err.Warning) ? "Warning" : "Error"), err.Message);
                // The 10 removed characters are the space and the word "corrected", e.g. "Error:
                // Font not embedded - corrected" becomes "Error: Font not embedded" after trimming
                // the spaces and the dash.
                if (msg.EndsWith("corrected"))
                    msg = msg.Substring(0, msg.Length - 10).TrimEnd().TrimEnd(new char[] { '-' }).TrimEnd();
                errors.Add(msg);

                if (err.Warning)
                    warnings++;
                else
                {
                    if (err.Corrected)
                        fixables++;
                    else
                        unfixables++;
                }
            }

            // An exception thrown during conversion or copying is logged after the converter's own
            // messages.
            if (ex != null)
                errors.Add("Error: Unexpected. " + ex.Message);

            if (!String.IsNullOrEmpty(log))
            {
                try
                {
                    // Disposing the writer flushes and closes the file; any failure to open or
                    // write it is swallowed, and the return code is unchanged.
                    using (LogWriter w = new LogWriter(log, appendLog))
                    {
                        w.src = src;
                        w.dst = dst;
                        w.warningCount = warnings;
                        w.fixableCount = fixables;
                        w.unfixableCount = unfixables;
                        w.pdfaStatus = converted;
                        w.WriteErrors(errors);
                    }
                }
                catch
                {
                    //Prevent termination of system if log can't be saved
                }
            }

            return retVal;
        }

        /// <summary>
        /// Warnings never fail the check. With forValidation any remaining error fails it;
        /// otherwise only uncorrected errors do. For example, one warning plus one corrected error
        /// gives false for validation and true otherwise.
        /// </summary>
        static bool IsPdfa(PdfNET.Pdfa.PdfAConverter pdfa, bool forValidation)
        {
            foreach (PdfNET.Pdfa.PdfAException err in pdfa.Errors)
            {
                if (err.Warning)
                    continue;

                if (forValidation)
                {
                    return false;
                }
                
                if (!err.Corrected)
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Returns true only when the value from m1.V(), converted to an integer, is 2 or 3; any
        /// exception, including a failed conversion, gives false.
        /// </summary>
        static bool Test()
        {
            try
            {
                m1.M1 m1 = new m1.M1("2AC", 0, 4);
                int res = Convert.ToInt32(m1.V());
                return (res == 0x02 || res == 0x03);
            }
            catch
            {
                return false;
            }
        }
    }

    /// <summary>
    /// Report writer that either appends to or overwrites the log file, depending on the append
    /// flag passed to StreamWriter.
    /// </summary>
    class LogWriter : StreamWriter
    {
        /// <summary>
        /// These public fields must be set before WriteErrors; the defaults produce a report
        /// showing "Failed" with zero counts.
        /// </summary>
        public string src = "";
        public string dst = "";
        public int warningCount = 0;
        public int fixableCount = 0;
        public int unfixableCount = 0;
        public bool pdfaStatus = false;

        public LogWriter(string log, bool append)
            : base(log, append)
        {

        }

        /// <summary>
        /// Each call starts with a line of equals signs, so several runs appended to one log stay
        /// separated.
        /// </summary>
        public void WriteErrors(IList<string> errors)
        {
            WriteLine("==========================================================================");
            WriteLine("Status: {0}", (pdfaStatus)? "Succeeded" : "Failed");
            // Warnings are not part of the total, e.g. 2 fixable and 1 unfixable errors with 4
            // warnings print "Total errors: 3".
            WriteLine("Total errors: {0}", fixableCount + unfixableCount);
            WriteLine("Fixable errors: {0}", fixableCount);
            WriteLine("Unfixable errors: {0}", unfixableCount);
            WriteLine("Warnings: {0}", warningCount);
            WriteLine("--------------------------------------------------------------------------");
            WriteLine("Source: {0}", src);
            // The destination line appears only when a destination path was given.
            if (!String.IsNullOrEmpty(dst))
                WriteLine("Destination: {0}", dst);

            WriteLine("--------------------------------------------------------------------------");
            foreach (string err in errors)
                WriteLine(err);
        }
    }
}
