/*
 * Runs the pdfa.exe converter as a separate process on small hand-written PDFs in a fresh
 * temporary folder, and checks exit codes, destination files and log text. Pdf writes a one-object
 * document whose catalog and trailer entries each test chooses, and Pdfa runs the tool while
 * discarding its console output. The assertions show exit code 0 for a conversion, 1 for a failed
 * one and 2 for a rejected command line.
 */
using System.IO;
using System.Text;
using Xunit;

namespace Tests
{
    public class PdfaTests
    {
        /// <summary>
        /// xUnit creates a new instance for each test, so every test gets its own folder.
        /// </summary>
        private readonly string dir = Helpers.NewTempDir();

        private string Pdf(string name, string catalog, string trailer = "")
        {
            string path = Path.Combine(dir, name);
            // ASCII encoding keeps the bytes exactly as written; the trailer text is appended
            // after the Root reference.
            File.WriteAllText(path, "%PDF-1.4\n1 0 obj\n<< /Type /Catalog " + catalog + " >>\nendobj\ntrailer\n<< /Root 1 0 R " + trailer + ">>\n%%EOF\n", Encoding.ASCII);
            return path;
        }

        private int Pdfa(string args)
        {
            string output;
            return Helpers.Run("pdfa.exe", args, out output);
        }

        [Fact]
        public void NoArguments_PrintsUsage_AndExits2()
        {
            string output;
            Assert.Equal(2, Helpers.Run("pdfa.exe", "", out output));
            Assert.Contains("Usage", output);
            Assert.Contains("2: invalid option", output);
        }

        [Fact]
        public void HelpOption_ShowsUsageDialog_AndExits0()
        {
            using (var p = Helpers.Start("pdfa.exe", "/?"))
            {
                // /? shows a window titled PDFA Converter rather than console text, and pressing
                // Return dismisses it.
                Assert.True(Helpers.PressReturnIn("PDFA Converter"));
                Assert.True(p.WaitForExit(30000));
                Assert.Equal(0, p.ExitCode);
            }
        }

        [Fact]
        public void GoodPdf_IsConvertedWithCorrections_AndLoggedBesideDestination()
        {
            string src = Pdf("good.pdf", "/Metadata 2 0 R /Names << /JavaScript 3 0 R >>");
            string dst = Path.Combine(dir, "out.pdf");

            // /log with no value writes the log beside the destination, so out.pdf gives out.log.
            Assert.Equal(0, Pdfa("/src=" + src + " /dst=" + dst + " /log"));

            // The JavaScript name tree is removed from the output and counted as one fixable
            // error.
            Assert.DoesNotContain("/JavaScript", File.ReadAllText(dst));
            string log = File.ReadAllText(Path.Combine(dir, "out.log"));
            Assert.Contains("Status: Succeeded", log);
            Assert.Contains("Fixable errors: 1", log);
            Assert.Contains("Error: The document contains JavaScript" + System.Environment.NewLine, log);
        }

        [Fact]
        public void UncorrectableFault_FailsWithoutDestination_AndLogsTheError()
        {
            // An Encrypt entry in the trailer is an unfixable fault: exit code 1 and no
            // destination file.
            string src = Pdf("enc.pdf", "/Metadata 2 0 R", "/Encrypt 4 0 R ");
            string dst = Path.Combine(dir, "out.pdf");
            string log = Path.Combine(dir, "run.log");

            Assert.Equal(1, Pdfa("/src=" + src + " /dst=" + dst + " /log=" + log));

            Assert.False(File.Exists(dst));
            string text = File.ReadAllText(log);
            Assert.Contains("Status: Failed", text);
            Assert.Contains("Unfixable errors: 1", text);
            Assert.Contains("Error: The document is encrypted", text);
        }

        [Fact]
        public void AppendedLog_KeepsEarlierRuns()
        {
            string src = Pdf("plain.pdf", "");
            string log = Path.Combine(dir, "all.log");

            // /la appends to the named log, so two runs leave two Succeeded entries.
            Assert.Equal(0, Pdfa("/src=" + src + " /dst=" + Path.Combine(dir, "a.pdf") + " /log=" + log + " /la"));
            Assert.Equal(0, Pdfa("/src=" + src + " /dst=" + Path.Combine(dir, "b.pdf") + " /log=" + log + " /la"));

            string text = File.ReadAllText(log);
            // Splitting on the marker gives one more piece than it has occurrences, hence the
            // minus one.
            Assert.Equal(2, text.Split(new[] { "Status: Succeeded" }, System.StringSplitOptions.None).Length - 1);
            Assert.Contains("Warning: The document has no XMP metadata", text);
        }

        /// <summary>
        /// Rejected cases: missing source, destination equal to source but for case, no
        /// destination, /la without /log, and no source.
        /// </summary>
        [Theory]
        [InlineData("/src={dir}/missing.pdf /dst={dir}/o.pdf")]
        [InlineData("/src={src} /dst={SRC}")]
        [InlineData("/src={src}")]
        [InlineData("/src={src} /dst={dir}/o.pdf /la")]
        [InlineData("/dst={dir}/o.pdf")]
        public void OptionErrors_Exit2(string args)
        {
            string src = Pdf("in.pdf", "/Metadata 2 0 R");
            // {SRC} upper-cases the source path, so source and destination must be compared
            // ignoring case.
            args = args.Replace("{src}", src).Replace("{SRC}", src.ToUpper()).Replace("{dir}", dir);

            string output;
            Assert.Equal(2, Helpers.Run("pdfa.exe", args, out output));
            Assert.NotEqual("", output.Trim());
            // A rejected command line never creates the output file.
            Assert.False(File.Exists(Path.Combine(dir, "o.pdf")));
        }

        [Fact]
        public void NonPdfSource_FailsAsUnexpected()
        {
            string src = Path.Combine(dir, "text.pdf");
            File.WriteAllText(src, "not a pdf");
            string log = Path.Combine(dir, "text.log");

            // Content that is not a PDF exits with 1 and logs an Unexpected error.
            Assert.Equal(1, Pdfa("/src=" + src + " /dst=" + Path.Combine(dir, "o.pdf") + " /log=" + log));

            Assert.Contains("Error: Unexpected.", File.ReadAllText(log));
        }
    }
}
