/*
 * Tests for the library's general helpers: command-line parsing, file and folder utilities,
 * variable and range expansion, unit and geometry conversion, log files, XML reading and writing,
 * queues, background tasks, process control, file search and folder tracking. Most tests work in
 * their own temporary folder. Tests with background threads either wait on events with time limits
 * or poll through Helpers.WaitFor, and they do not assume when the work finishes. Folder tracking
 * and file locks are released in finally blocks.
 */
using System;
using System.Collections.Concurrent;
using System.Collections.Generic;
using System.Diagnostics;
using System.Drawing;
using System.IO;
using System.Linq;
using System.Threading;
using System.Xml;
using NETCommon;
using NETCommon.App;
using NETCommon.FS;
using NETCommon.Logging;
using NETCommon.Shell;
using NETCommon.Variables;
using Xunit;

namespace Tests
{
    public class NETCommonTests
    {
        /// <summary>
        /// xUnit makes a new instance for each test, so each test gets its own empty folder.
        /// </summary>
        private readonly string dir = Helpers.NewTempDir();

        /// <summary>
        /// Parses the text and returns its root element, the input form the XML readers below take.
        /// </summary>
        private static XmlElement Xml(string xml)
        {
            XmlDocument doc = new XmlDocument();
            doc.LoadXml(xml);
            return doc.DocumentElement;
        }

        [Fact]
        public void CommandLine_ReadsOptionsAndQuotedValues()
        {
            // Option names match in any case, and quotes around a value are stripped. An option
            // with no value reads as an empty string and as true. The value splits only at its
            // first '=', so the connection string keeps its own '=' signs.
            CommandLine cl = new CommandLine(new[] { "/SRC=\"in file.pdf\"", "/log", "/n=5", "/ok=true", "/cs=Data Source=x;Key=a==" });

            Assert.True(cl.IsOptionExists("src"));
            Assert.Equal("in file.pdf", cl.GetString("Src", ""));
            Assert.Equal("", cl.GetString("log", "default"));
            Assert.Equal(5, cl.GetInt32("n", 0));
            Assert.True(cl.GetBool("ok", false));
            Assert.True(cl.GetBool("log", false));
            Assert.Equal("Data Source=x;Key=a==", cl.GetString("cs", ""));
        }

        [Fact]
        public void CommandLine_MissingOptionsGiveTheDefaults()
        {
            // The second argument sets the option prefix, and absent options give back the default
            // for each typed getter.
            CommandLine cl = new CommandLine(new[] { "-a=1" }, '-');

            Assert.True(cl.IsOptionExists("a"));
            Assert.False(cl.IsOptionExists("b"));
            Assert.Equal(7, cl.GetInt32("b", 7));
            Assert.Equal(1.5f, cl.GetFloat("f", 1.5f));
            Assert.Equal(DayOfWeek.Friday, cl.GetEnum("d", DayOfWeek.Friday));
        }

        [Fact]
        public void TempFiles_AreUnique_AndSafeOperationsReportFailures()
        {
            // The extension is accepted with or without its dot. Both calls give distinct paths in
            // the same temp subfolder, and neither doubles the dot.
            string a = FileName.GetTempFile(".pdf");
            string b = FileName.GetTempFile("pdf");
            string c = Path.Combine(dir, "moved.pdf");

            Assert.NotEqual(a, b);
            Assert.Equal(Path.Combine(Path.GetTempPath(), FileName.TmpFolderName), Path.GetDirectoryName(a));
            Assert.EndsWith("pdf", a);
            Assert.DoesNotContain("..", a);

            File.WriteAllText(a, "x");
            // With overwrite false, copying onto the existing b fails by returning false rather
            // than throwing.
            Assert.True(FileName.SafeCopyFile(a, b, false));
            Assert.False(FileName.SafeCopyFile(a, b, false));
            Assert.Equal(1L, FileName.SafeGetFileSize(b));
            Assert.True(FileName.SafeMoveFile(b, c));
            Assert.False(File.Exists(b));
            // The Safe helpers report a missing source by returning false: the second delete and
            // the move of the deleted a both fail.
            Assert.True(FileName.SafeDeleteFile(a));
            Assert.False(FileName.SafeDeleteFile(a));
            Assert.False(FileName.SafeMoveFile(a, b));
        }

        [Fact]
        public void UniquePath_NumbersTheName_AndFailsPastTheLimit()
        {
            string file = Path.Combine(dir, "a.txt");
            // A free path comes back unchanged. Otherwise " (n)" goes before the extension with
            // the lowest free n, so with a.txt and a (1).txt taken the result is a (2).txt.
            Assert.Equal(file, FileName.GetUniquePath(file));

            File.WriteAllText(file, "");
            Assert.Equal(Path.Combine(dir, "a (1).txt"), FileName.GetUniquePath(file));
            File.WriteAllText(Path.Combine(dir, "a (1).txt"), "");
            Assert.Equal(Path.Combine(dir, "a (2).txt"), FileName.GetUniquePath(file));

            // With a limit of 2 the call throws although a (2).txt is free, so the limit ends the
            // search before number 2 is tried.
            FileNameException ex = Assert.Throws<FileNameException>(() => FileName.GetUniquePath(file, 2));
            Assert.StartsWith("路径必须是唯一的", ex.Message);
        }

        [Fact]
        public void FolderChanges_MoveNamesAndClearFolders()
        {
            string sub = Path.Combine(dir, "sub");
            Assert.True(FileName.SafeCreateFolder(sub));
            File.WriteAllText(Path.Combine(sub, "a.txt"), "");

            // Only the file name of the source path is kept and joined to the new folder, and the
            // source folder need not exist.
            Assert.Equal(Path.Combine(sub, "a.txt"), FileName.ChangeFolderOfFile("/elsewhere/a.txt", sub));
            Assert.True(FileName.IsFileExistsInAnotherFolder("a.txt", sub));
            // Clearing removes the contents but keeps the folder, which is why the first delete
            // after it still succeeds and the second returns false.
            Assert.True(FileName.SafeClearFolder(sub));
            Assert.False(FileName.IsFileExistsInAnotherFolder("a.txt", sub));
            Assert.True(FileName.SafeDeleteFolder(sub, false));
            Assert.False(FileName.SafeDeleteFolder(sub, false));
        }

        [Fact]
        public void Folders_ReplaceFolderVariables()
        {
            // The temp path ends in a separator, so "x" follows it directly, and the '|' text
            // between variables is kept.
            string solved = Folders.ReplaceFolderVars("%TEMP_FOLDER%x|%GALVIVEL_FOLDER%|%PROCESS_FOLDER%");

            Assert.Equal(Path.GetTempPath() + "x|" + Folders.GetGalviVelFolder() + "|" + Folders.GetCurrentProcessFolder(), solved);
            Assert.EndsWith("GalviVel", Folders.GetGalviVelFolder());
        }

        [Fact]
        public void VariableSolver_ReplacesInvalidCharactersOnlyWhenAsked()
        {
            VariableSolver solver = new VariableSolver(true, true);
            solver["CLIENT"] = "a/b";

            // The last argument decides whether invalid characters in variable values become "-":
            // false keeps a/b and true gives a-b. The '@' from the pattern itself is left alone.
            Assert.Equal("a/b@" + Environment.MachineName, solver.Solve("%CLIENT%@%WSNAME%", "-", false));
            Assert.Equal("a-b@" + Environment.MachineName, solver.Solve("%CLIENT%@%WSNAME%", "-", true));
            // Folder variables keep their path separators.
            Assert.Equal(Path.GetTempPath() + "a-b", solver.Solve("%TEMP_FOLDER%%CLIENT%", "-", true));
            Assert.Equal("%UNKNOWN%", solver.Solve("%UNKNOWN%"));
        }

        [Fact]
        public void RangeParser_ExpandsListsAndRanges()
        {
            // Trace: spaces are trimmed and the trailing comma adds nothing. 1-3 expands to 1,2,3,
            // the repeated 3 is dropped, and the sorted result is 1,2,3,5,7.
            Assert.Equal(new[] { 1, 2, 3, 5, 7 }, RangeParser.Parse(" 7,1-3, 5,3,"));
            // The limits are inclusive, so 0-1 passes with a minimum of 0 and a maximum of 1.
            Assert.Equal(new[] { 0, 1 }, RangeParser.Parse("0-1", 0, 1));
        }

        [Theory]
        [InlineData("", 1, -1)]
        [InlineData("3-1", 1, -1)]
        [InlineData("1-b", 1, -1)]
        [InlineData("1-2-3", 1, -1)]
        [InlineData("0", 1, -1)]
        [InlineData("2-6", 1, 5)]
        public void RangeParser_RejectsBadRangesAndValuesOutsideTheLimits(string input, int min, int max)
        {
            // Every row must throw: empty text, a descending range, a non-number, two dashes, 0
            // below the minimum of 1, and 6 above the maximum of 5.
            Assert.Throws<InvalidOperationException>(() => RangeParser.Parse(input, min, max));
        }

        [Fact]
        public void RangeParser_LimitsMustBeConsistent()
        {
            // Min must stay between 0 and Max, so with Max 5 both -1 and 6 are rejected.
            RangeParser parser = new RangeParser("1") { Max = 5 };
            Assert.Throws<ArgumentOutOfRangeException>(() => parser.Min = -1);
            Assert.Throws<ArgumentOutOfRangeException>(() => parser.Min = 6);
        }

        [Fact]
        public void Utils_ConvertUnitsAndGeometry()
        {
            // Worked numbers: 1 inch is 25.4 mm and 10 mm is 1 cm. 2.54 cm is one inch, so at 300
            // per inch it gives 300 pixels.
            Assert.Equal(25.4, Utils.Convert(1, Unit.Inch, Unit.Mm), 6);
            Assert.Equal(1, Utils.Convert(10, Unit.Mm, Unit.Cm), 6);
            Assert.Equal(300, Utils.ToPixel(2.54, 300, Unit.Cm));
            // The string form is left, top, right, bottom, so 10,20,30,60 is width 20 and height
            // 40, and a string of three numbers gives Rectangle.Empty.
            Assert.Equal(new Rectangle(10, 20, 20, 40), Utils.RectangleFromString("10,20,30,60"));
            Assert.Equal("10,20,30,60", Utils.RectangleToString(new Rectangle(10, 20, 20, 40)));
            Assert.Equal(Rectangle.Empty, Utils.RectangleFromString("1,2,3"));
            Assert.Equal(new PointF(1.5f, 2f), Utils.PointFFromString(Utils.PointFToString(new PointF(1.5f, 2f))));
            // Only R, G and B are compared after the Int32 round trip, so alpha is not checked.
            Color c = Utils.Int32ToColor(Utils.ColorToInt32(Color.FromArgb(1, 2, 3)));
            Assert.Equal(new[] { 1, 2, 3 }, new int[] { c.R, c.G, c.B });
        }

        [Fact]
        public void LogFile_WritesStampedLinesAndSeparators()
        {
            LogFile log = new LogFile(dir, "app.log");
            // A formatted line gets a bracketed date-time stamp, the separator ends in 100 dashes,
            // and WriteLine with no arguments writes a bare empty line.
            log.WriteLine("n={0}", 5);
            log.WriteMainSeparator();
            log.WriteLine();

            string[] lines = log.ReadAllLines();
            Assert.Equal(3, lines.Length);
            Assert.Matches(@"^\[\d{4}.\d{2}.\d{2} \d{2}:\d{2}:\d{2}\]n=5$", lines[0]);
            Assert.EndsWith(new string('-', 100), lines[1]);
            Assert.Equal("", lines[2]);

            log.Clear();
            Assert.Equal(0, log.FileSize);
        }

        [Fact]
        public void FSFile_RoundTripsThroughXml()
        {
            FSFile file = new FSFile { FilePath = "/in/sub/a.pdf", RootFolderPath = "/in", FolderPath = "/in/sub" };

            FSFile copy = new FSFile();
            copy.FromXml(file.ToXml(ConformanceLevel.Document, true));

            Assert.Equal("/in/sub/a.pdf", copy.FilePath);
            Assert.Equal("/in", copy.RootFolderPath);
            Assert.Equal("/in/sub", copy.FolderPath);
            Assert.True(file.Equals(copy));
        }

        [Fact]
        public void ElementRW_ReadsWrittenValues_AndFallsBackToDefaults()
        {
            StringWriter sw = new StringWriter();
            // Disposing the ElementRW first closes the item element, and the XmlWriter then
            // flushes into the StringWriter, so the text is complete only after both usings end.
            using (XmlWriter writer = XmlWriter.Create(sw))
            using (ElementRW w = new ElementRW(writer, "item"))
            {
                w.WriteDate("d", new DateTime(2024, 2, 29));
                w.WriteRectangle("r", new RectangleF(1.5f, 2, 3, 4));
                w.WriteBool("b", true);
                w.WriteString("n", "x");
                w.WriteString("p", "1,2,3");
            }
            ElementRW r = new ElementRW(Xml(sw.ToString()));

            Assert.Equal(new DateTime(2024, 2, 29), r.GetDate("d", DateTime.MinValue));
            Assert.Equal(new RectangleF(1.5f, 2, 3, 4), r.GetRectangle("r", RectangleF.Empty));
            Assert.True(r.GetBool("b", false));
            // Getters return the default both for a missing name and for text that does not parse
            // as the type: "x" as an int, "1,2,3" as a point and "x" as a date.
            Assert.Equal(7, r.GetInt32("n", 7));
            Assert.Equal(3, r.GetInt32("missing", 3));
            Assert.Equal(new Point(9, 9), r.GetPoint("p", new Point(9, 9)));
            Assert.Equal(DateTime.MaxValue, r.GetDate("n", DateTime.MaxValue));
            Assert.Equal("dflt", r.GetString("missing", "dflt"));
        }

        [Fact]
        public void DbxReader_WalksTheRecordsOfOneName()
        {
            NETCommon.DataAccess.DbxReader reader = new NETCommon.DataAccess.DbxReader(
                Xml("<rows><row><id>1</id><on>true</on></row><other/><row><id>2</id><n/></row></rows>"), "row");

            Assert.True(reader.Read());
            Assert.Equal(1, reader.GetInt32("id", 0));
            Assert.True(reader.GetBool("on", false));
            Assert.True(reader.Read());
            Assert.Equal(2, reader.GetInt32("id", 0));
            // The second row has no on element, so false is read, and its empty n element also
            // gives the default 4.
            Assert.False(reader.GetBool("on", false));
            Assert.Equal(4, reader.GetInt32("n", 4));
            // Without a default, GetString gives an empty string for the missing name, and Read
            // stays false once the rows are used up.
            Assert.Equal("", reader.GetString("name"));
            Assert.False(reader.Read());
            Assert.False(reader.Read());
        }

        [Fact]
        public void ThreadSafeQueue_KeepsOrder_AndGivesNullWhenEmpty()
        {
            ThreadSafeQueue<string> queue = new ThreadSafeQueue<string>();
            queue.Enqueue("a", false);
            queue.Enqueue("b", false);
            queue.Enqueue("c", true);

            // Waits until Find sees "c" before dequeuing, so the order check starts with all three
            // items in.
            Helpers.WaitFor(() => queue.Find(s => s == "c") != null);
            Assert.Null(queue.Find(s => s == "z"));
            Assert.Equal("a", queue.Dequeue());
            Assert.Equal("b", queue.Dequeue());
            Assert.Equal("c", queue.Dequeue());
            // An empty queue gives null rather than throwing.
            Assert.Null(queue.Dequeue());
        }

        [Fact]
        public void AsyncFunction_ReportsStartStatusAndCompletion_AndRunsOnce()
        {
            ConcurrentQueue<string> events = new ConcurrentQueue<string>();
            ManualResetEvent done = new ManualResetEvent(false);
            // Declared first and set next so the worker lambda can refer to the function that runs
            // it.
            AsyncFunction function = null;
            function = new AsyncFunction(
                d => events.Enqueue("started " + d),
                d => events.Enqueue("status " + d),
                d => { events.Enqueue("completed " + d); done.Set(); });

            // The worker reports status 1 through RaiseStatus. The callbacks run off the test
            // thread, so their events go to a ConcurrentQueue.
            function.Run(d => function.RaiseStatus(1), "x");

            Assert.True(done.WaitOne(10000));
            Helpers.WaitFor(() => events.Count == 3);
            Assert.Contains("started x", events);
            Assert.Contains("status 1", events);
            Assert.Contains("completed x", events);
            // A function that has already run refuses a second Run.
            Assert.Throws<InvalidOperationException>(() => function.Run(d => { }));
        }

        [Fact]
        public void AsyncTasks_PassDataAndErrors()
        {
            object seen = null;
            SimpleAsyncTask task = SimpleAsyncTask.Start(d => seen = d, 5);
            Assert.True(task.WaitForEnd(10000));
            Assert.Equal(5, seen);

            Exception error = null;
            object finishedData = null;
            ManualResetEvent finished = new ManualResetEvent(false);
            // AsyncOp starts on construction, and the exception thrown by the work reaches the
            // finish callback together with the original data.
            new AsyncOp(d => { throw new InvalidOperationException("boom"); }, "data",
                (d, ex) => { finishedData = d; error = ex; finished.Set(); });

            Assert.True(finished.WaitOne(10000));
            Assert.Equal("data", finishedData);
            Assert.Equal("boom", error.Message);
        }

        [Fact]
        public void AsyncTask_StartedAgain_CancelWaitsForTheWork_AndARestartFromTheHandlerKeepsRunning()
        {
            SimpleAsyncTask task = null;
            ManualResetEvent looping = new ManualResetEvent(false);
            bool stopped = false;
            // The worker returns at once unless its data is "loop". In that case it polls
            // IsCancellationPending every 10 ms for up to about 10 seconds, then sleeps 200 ms
            // more before setting stopped. So stopped being true after Cancel(true) shows that the
            // cancel waited for the worker to end.
            task = new SimpleAsyncTask(d =>
            {
                if (!"loop".Equals(d))
                    return;
                looping.Set();
                for (int i = 0; i < 1000 && !task.IsCancellationPending; i++)
                    Thread.Sleep(10);
                Thread.Sleep(200);
                stopped = true;
            });
            // When a run with data "again" finishes, the handler starts a "loop" run from inside
            // the finished event.
            task.AsyncOperationFinished += (s, e) => { if ("again".Equals(e.Data)) task.Start("loop"); };

            task.Start((object)null);
            Assert.True(task.WaitForEnd(10000));
            Helpers.WaitFor(() => !task.IsBusy);
            task.Start("loop");
            Assert.True(looping.WaitOne(10000));
            Assert.True(task.Cancel(true));
            Assert.True(stopped);

            Helpers.WaitFor(() => !task.IsBusy);
            looping.Reset();
            // The "again" run ends at once and its handler starts the loop, and the task must then
            // be busy, so the restart from the handler is not lost.
            task.Start("again");
            Assert.True(looping.WaitOne(10000));
            Assert.True(task.IsBusy);
            Assert.True(task.Cancel(true));
        }

        [Fact]
        public void SimpleAsyncTask_WaitForEndOnTheUiThread_DoesNotNeedThatThread()
        {
            bool ended = false;
            Thread ui = new Thread(() =>
            {
                // This thread has a Windows Forms context but never pumps messages while it blocks
                // in WaitForEnd. Returning true within 3 seconds shows that completion does not
                // depend on this thread.
                SynchronizationContext.SetSynchronizationContext(new System.Windows.Forms.WindowsFormsSynchronizationContext());
                ended = SimpleAsyncTask.Start(d => { }).WaitForEnd(3000);
            });
            ui.SetApartmentState(ApartmentState.STA);
            ui.Start();
            ui.Join();
            Assert.True(ended);
        }

        [Fact]
        public void ProcessHelper_KillsProcessesByName()
        {
            string sleeper = Path.Combine(dir, "ncsleeper");
            // A copy of sleep under its own name lets KillProcess target this process alone, and
            // chmod makes the copy executable.
            File.Copy("/bin/sleep", sleeper);
            Process.Start("chmod", "+x " + sleeper).WaitForExit();
            using (Process p = Process.Start(sleeper, "60"))
            {
                Helpers.WaitFor(() => Process.GetProcessesByName("ncsleeper").Length > 0);
                ProcessHelper.KillProcess("ncsleeper");
                Assert.True(p.WaitForExit(10000));
            }
        }

        [Fact]
        public void FileSearch_FiltersByExtension_InSubfolders_UpToTheLimit()
        {
            Directory.CreateDirectory(Path.Combine(dir, "sub"));
            foreach (string f in new[] { "a.PDF", "b.txt", "c.doc", Path.Combine("sub", "d.pdf") })
                File.WriteAllText(Path.Combine(dir, f), "");

            // Extensions form a semicolon list matched in any case, so a.PDF is found and c.doc is
            // not.
            FileSearch search = new FileSearch("pdf;txt");
            List<string> events = new List<string>();
            // Events with an empty path are ignored, and the three counted ones match the three
            // files found.
            search.FileSearchEvent += (s, e) => { if (e.FilePath != "") events.Add(e.FilePath); };

            string[] all = search.GetFiles(dir, true).Select(Path.GetFileName).OrderBy(n => n).ToArray();
            Assert.Equal(new[] { "a.PDF", "b.txt", "d.pdf" }, all);
            Assert.Equal(3, events.Count);
            // Without subfolders d.pdf is left out, and MaxFilesToRead then caps a recursive
            // search at one file.
            Assert.Equal(2, search.GetFiles(dir, false).Length);
            search.MaxFilesToRead = 1;
            Assert.Single(search.GetFiles(dir, true));
        }

        [Theory]
        [InlineData(TrackingType.FolderEvents)]
        [InlineData(TrackingType.TimerBased)]
        public void FolderTracking_QueuesNewMatchingFiles(TrackingType type)
        {
            FSFileQueue queue = new FSFileQueue();
            FSFolder folder = new FSFolder { FolderPath = dir, Filter = "pdf", Queue = queue, TrackingType = type };
            folder.StartTracking();
            try
            {
                // Gives the tracker time to start before the files appear.
                Thread.Sleep(500);
                File.WriteAllText(Path.Combine(dir, "skip.txt"), "x");
                File.WriteAllText(Path.Combine(dir, "new.pdf"), "x");

                // Only new.pdf matches the pdf filter, and the queued file records the tracked
                // folder as its root.
                Helpers.WaitFor(() => queue.SafeCount > 0);
                FSFile file = queue.Dequeue();
                Assert.Equal(Path.Combine(dir, "new.pdf"), file.FilePath);
                Assert.Equal(dir, file.RootFolderPath);
            }
            finally
            {
                folder.StopTracking();
            }
        }

        [Fact]
        public void FSFileQueue_KeepsFilesInUse_AndTakesEnqueuesWhileItWaitsForThem()
        {
            List<FileStream> locks = new List<FileStream>();
            FSFileQueue queue = new FSFileQueue();
            try
            {
                for (int i = 0; i < 8; i++)
                {
                    string path = Path.Combine(dir, "locked" + i + ".pdf");
                    // FileShare.None keeps each file locked by the test until the finally block.
                    locks.Add(new FileStream(path, FileMode.Create, FileAccess.ReadWrite, FileShare.None));
                    queue.Enqueue(new FSFile { FilePath = path }, false);
                    if (i == 0)
                    {
                        // A locked file is not handed out: Dequeue gives null but keeps the file
                        // queued.
                        Assert.Null(queue.Dequeue());
                        Assert.Equal(1, queue.SafeCount);
                    }
                }
                string free = Path.Combine(dir, "free.pdf");
                File.WriteAllText(free, "x");

                // Dequeue runs on another thread, and the free file is added 200 ms later. That
                // Dequeue still returns null, and the count of 9 shows that the eight locked files
                // and the free one all stay queued.
                System.Threading.Tasks.Task<FSFile> dequeue = System.Threading.Tasks.Task.Run(() => queue.Dequeue());
                Thread.Sleep(200);
                queue.Enqueue(new FSFile { FilePath = free }, false);

                Assert.Null(dequeue.Result);
                Assert.Equal(9, queue.SafeCount);

                FSFileQueue gone = new FSFileQueue();
                string deleted = Path.Combine(dir, "deleted.pdf");
                File.WriteAllText(deleted, "x");
                gone.Enqueue(new FSFile { FilePath = deleted }, false);
                File.Delete(deleted);
                // A file deleted after it was queued is dropped: Dequeue gives null and the queue
                // ends empty, unlike with the locked files.
                Assert.Null(gone.Dequeue());
                Assert.Equal(0, gone.SafeCount);
            }
            finally
            {
                locks.ForEach(s => s.Dispose());
            }
        }

        [Fact]
        public void FolderTracking_ReadAllFilesQueuesExistingFiles()
        {
            File.WriteAllText(Path.Combine(dir, "old.pdf"), "x");
            FSFileQueue queue = new FSFileQueue();
            FSFolder folder = new FSFolder { FolderPath = dir, Queue = queue };

            folder.ReadAllFiles();

            // ReadAllFiles runs in the background, so the test waits for IsReadingFiles to clear
            // with the file already queued.
            Helpers.WaitFor(() => !folder.IsReadingFiles && queue.SafeCount > 0);
            Assert.Equal(Path.Combine(dir, "old.pdf"), queue.Dequeue().FilePath);
        }

        [Fact]
        public void CommonComponentPolicy_LeavesUnknownAssembliesUnresolved()
        {
            // The second Init checks that calling it again is accepted, and an unknown assembly
            // must still fail to load.
            CommonComponentPolicy.Current.Init();
            CommonComponentPolicy.Current.Init();

            Assert.Throws<FileNotFoundException>(() => System.Reflection.Assembly.Load("NoSuchGalviVelComponent"));
        }
    }
}
