/*
 * STAND-IN for the outside PDF library PdfNET, which no package registry serves: only the members
 * that pdfa calls. PdfAConverter.Convert reads the source, throws when it is not a PDF, and looks in
 * the file itself for a few PDF/A faults:
 *  - encryption (/Encrypt): an error that cannot be corrected;
 *  - JavaScript (/JavaScript, /JS), embedded files (/EmbeddedFiles) and optional content
 *    (/OCProperties): errors, corrected only when the matching Remove... option is set;
 *  - no XMP metadata (/Metadata): a warning.
 * A correction renames the offending key to an unknown name of the same length, which readers
 * ignore, so all byte offsets stay valid. The result is written to the destination. The other
 * options and settings are accepted and have no effect here.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;

namespace PdfNET
{
    public static class License
    {
        /// <summary>
        /// The stand-in has no evaluation mode, so unlocking changes nothing.
        /// </summary>
        public static void Unlock()
        {
        }
    }
}

namespace PdfNET.Pdfa
{
    public class ColorOptions
    {
        public bool AdjustColorSpace { get; set; }
    }

    public class FontOptions
    {
        public bool EmbedTrueTypeFonts { get; set; }
        public bool ReplaceStdType1 { get; set; }
    }

    public class OtherOptions
    {
        public bool AdjustAnnotations { get; set; }
        public bool AdjustBookmarks { get; set; }
        public bool AdjustExtGState { get; set; }
        public bool RecompressStreams { get; set; }
        public bool RemoveAdditionalActions { get; set; }
        public bool RemoveEmbeddedFiles { get; set; }
        public bool RemoveJavaScript { get; set; }
        public bool RemoveNotAllowedActions { get; set; }
        public bool RemoveNotAllowedAnnotations { get; set; }
        public bool RemoveOptionalContent { get; set; }
        public bool RemoveTransparency { get; set; }
    }

    public class ConverterOptions
    {
        public ColorOptions ColorOptions { get; } = new ColorOptions();
        public FontOptions FontOptions { get; } = new FontOptions();
        public OtherOptions OtherOptions { get; } = new OtherOptions();
    }

    public class PdfExportSettings
    {
        public bool KeepOriginalMetadata { get; set; }
    }

    public class PdfAException : Exception
    {
        public PdfAException(string message, bool warning, bool corrected)
            : base(corrected ? message + " - corrected" : message)
        {
            Warning = warning;
            Corrected = corrected;
        }

        public bool Warning { get; private set; }
        public bool Corrected { get; private set; }
    }

    public class PdfAConverter
    {
        // Latin-1 maps each byte to one char and back, so binary streams survive unchanged.
        private static readonly Encoding Bytes = Encoding.GetEncoding(28591);

        public ConverterOptions ConverterOptions { get; } = new ConverterOptions();
        public PdfExportSettings PdfExportSettings { get; } = new PdfExportSettings();
        public List<PdfAException> Errors { get; } = new List<PdfAException>();

        public void Convert(string src, string dst)
        {
            Errors.Clear();
            string pdf = Bytes.GetString(File.ReadAllBytes(src));
            if (!pdf.StartsWith("%PDF-"))
                throw new InvalidDataException("The source file is not a PDF document");

            if (Regex.IsMatch(pdf, @"/Encrypt\b"))
                Errors.Add(new PdfAException("The document is encrypted", false, false));
            OtherOptions opt = ConverterOptions.OtherOptions;
            pdf = Check(pdf, @"/(JavaScript|JS)\b", "The document contains JavaScript", opt.RemoveJavaScript);
            pdf = Check(pdf, @"/EmbeddedFiles\b", "The document contains embedded files", opt.RemoveEmbeddedFiles);
            pdf = Check(pdf, @"/OCProperties\b", "The document contains optional content", opt.RemoveOptionalContent);
            if (!Regex.IsMatch(pdf, @"/Metadata\b"))
                Errors.Add(new PdfAException("The document has no XMP metadata", true, false));

            File.WriteAllBytes(dst, Bytes.GetBytes(pdf));
        }

        private string Check(string pdf, string pattern, string message, bool remove)
        {
            if (!Regex.IsMatch(pdf, pattern))
                return pdf;
            Errors.Add(new PdfAException(message, false, remove));
            return remove ? Regex.Replace(pdf, pattern, m => "/" + new string('X', m.Length - 1)) : pdf;
        }
    }
}
