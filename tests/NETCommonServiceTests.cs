/*
 * Tests for the database, connection settings, mail and application services, run against real
 * resources: a SQLite file in a temporary folder, a fake SMTP server on loopback port 25, the
 * autostart setting and a copied example program. The SMTP server runs as a task, and what it
 * records is read only after it ends. The listener and the example process are released in finally
 * blocks.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Net;
using System.Net.Sockets;
using System.Text;
using System.Threading.Tasks;
using Microsoft.Win32;
using Mono.Data.Sqlite;
using NETCommon.App;
using NETCommon.DataAccess;
using NETCommon.Mail;
using Xunit;

namespace Tests
{
    public class NETCommonServiceTests
    {
        private readonly string dir = Helpers.NewTempDir();

        [Fact]
        public void Database_RunsBatchesTransactionsAndParameterisedCommands()
        {
            // The input lines are CREATE TABLE, GO, go and CREATE INDEX. The two expected batches
            // show three things: the separator matches in any case, back-to-back separators leave
            // no empty batch, and each kept line ends in CRLF.
            string[] batch = DbExecuteCommand.ParseBatch("CREATE TABLE t (id INTEGER, name TEXT)\nGO\ngo\nCREATE INDEX ix ON t (id)");
            Assert.Equal(new[] { "CREATE TABLE t (id INTEGER, name TEXT)\r\n", "CREATE INDEX ix ON t (id)\r\n" }, batch);

            string[] names = { "@id", "@name" };
            using (DbConnectionManager manager = new DbConnectionManager(new SqliteConnection("Data Source=" + Path.Combine(dir, "t.db"))))
            using (DbExecuteCommand cmd = manager.CreateDbExecuteCommand())
            {
                foreach (string sql in batch)
                    cmd.ExecuteNonQuery(sql, null, null);
                // Names pair with values by position, and the null value is stored as NULL, which
                // is read back below as the "none" default.
                cmd.ExecuteNonQuery("INSERT INTO t VALUES (@id, @name)", names, new object[] { 1, null });

                // Row 2 is rolled back, so only ids 1 and 3 remain for the count of 2 checked
                // below.
                cmd.BeginTransaction();
                cmd.ExecuteNonQuery("INSERT INTO t VALUES (@id, @name)", names, new object[] { 2, "two" });
                cmd.RollbackTransaction();
                // Once the transaction is ended, row 3 is written outside it, and the last
                // CommitTransaction has nothing to commit and throws.
                cmd.EndTransaction();
                cmd.ExecuteNonQuery("INSERT INTO t VALUES (@id, @name)", names, new object[] { 3, "three" });

                Assert.Equal(2L, Convert.ToInt64(cmd.ExecuteScalar("SELECT COUNT(*) FROM t")));
                using (DbReader reader = cmd.ExecuteReader("SELECT id, name FROM t ORDER BY id"))
                {
                    Assert.True(reader.Read());
                    Assert.Equal(1, reader.GetInt32("id", 0));
                    Assert.Equal("none", reader.GetString("name", "none"));
                    Assert.True(reader.Read());
                    Assert.Equal("three", reader.GetString("name", "none"));
                    Assert.False(reader.Read());
                }
                Assert.Throws<InvalidOperationException>(() => cmd.CommitTransaction());
            }
        }

        [Fact]
        public void DbConnectionConfig_RoundTripsThroughXml_AndBuildsConnectionStrings()
        {
            // The round trip through ToXml and FromXml must keep every setting that reaches the
            // connection string.
            DbConnectionConfig config = new DbConnectionConfig(ConnectionType.SQLServer, "srv", "db", false, "sa", "pw");

            DbConnectionConfig copy = new DbConnectionConfig();
            copy.FromXml(config.ToXml());

            Assert.Equal(config.ToConnectionString(), copy.ToConnectionString());
            Assert.Contains("Initial Catalog=db", copy.ToConnectionString());
            Assert.Contains("User ID=sa", copy.ToConnectionString());
            // Changing only the type rebuilds the string in the Oracle descriptor form, with the
            // same server name and port 1521.
            copy.ConnectionType = ConnectionType.Oracle;
            Assert.Contains("(HOST=srv)(PORT=1521)", copy.ToConnectionString());
            using (DbConnectionManager manager = DbConnectionManager.CreateConnection(config))
                Assert.Equal(config.ToConnectionString(), manager.GetConnection(false).ConnectionString);
        }

        [Fact]
        public async Task SendSMTP_DeliversTheMessageToTheServer()
        {
            // SendSMTP is given no port, so the fake server takes the SMTP default 25 on loopback,
            // and the test needs that port free.
            TcpListener listener = new TcpListener(IPAddress.Loopback, 25);
            listener.Start();
            List<string> commands = new List<string>();
            // The fake server sends a 220 greeting and answers 250 to each command and 354 to
            // DATA. It collects body lines until the lone dot, answers 221 to QUIT, and then
            // returns the collected body.
            Task<string> server = Task.Run(() =>
            {
                using (TcpClient client = listener.AcceptTcpClient())
                {
                    StreamReader r = new StreamReader(client.GetStream());
                    StreamWriter w = new StreamWriter(client.GetStream()) { AutoFlush = true, NewLine = "\r\n" };
                    StringBuilder data = new StringBuilder();
                    bool inData = false;
                    w.WriteLine("220 test");
                    for (string line; (line = r.ReadLine()) != null; )
                    {
                        if (inData)
                        {
                            if (line == ".") { inData = false; w.WriteLine("250 queued"); }
                            else data.AppendLine(line);
                            continue;
                        }
                        commands.Add(line);
                        if (line.StartsWith("DATA")) { inData = true; w.WriteLine("354 go on"); }
                        else if (line.StartsWith("QUIT")) { w.WriteLine("221 bye"); break; }
                        else w.WriteLine("250 ok");
                    }
                    return data.ToString();
                }
            });

            try
            {
                SendMail.SendSMTP("127.0.0.1", "me@example.test", new[] { "you@example.test" }, "Hello", "Body text");
                // Passes only if the server finishes within 30 seconds, and it ensures the server
                // is done with the commands list before the list is read.
                Assert.Same(server, await Task.WhenAny(server, Task.Delay(30000)));
            }
            finally
            {
                // Stopping the listener in finally frees the port even when the send or the wait
                // fails.
                listener.Stop();
            }
            Assert.Contains("MAIL FROM:<me@example.test>", commands);
            Assert.Contains("RCPT TO:<you@example.test>", commands);
            string message = await server;
            Assert.Contains("Subject: Hello", message);
            Assert.Contains("Body text", message);
        }

        [Fact]
        public void NETApplication_InitSetsUpTheApplication_AndSwitchesAutostart()
        {
            // Init must parse /x=1 into CommandLine and set the message box caption to the given
            // title.
            Assert.True(NETApplication.Init(new[] { "/x=1" }, "Test title", "nctest-autostart"));
            Assert.Equal(1, NETApplication.CommandLine.GetInt32("x", 0));
            Assert.Equal("Test title", NETCommon.UI.Utils.AppMessageBox.Caption);

            bool autoStart;
            // Each SetAutoStart is read back through GetAutoStart, so both states are checked, and
            // autostart ends switched off.
            Assert.True(NETApplication.SetAutoStart(true));
            Assert.True(NETApplication.GetAutoStart(out autoStart));
            Assert.True(autoStart);
            Assert.True(NETApplication.SetAutoStart(false));
            Assert.True(NETApplication.GetAutoStart(out autoStart));
            Assert.False(autoStart);
        }

        [Fact]
        public void Example_AsksForTheConfigFolder_AndSavesIt()
        {
            string example = Helpers.CopyProgram("NETCommonExample.exe");
            using (var p = Helpers.Start(example, ""))
            {
                try
                {
                    Assert.True(Helpers.PressReturnIn("Configuration folder"));
                    // Waits until the config file has been written, then checks that the saved
                    // folder keeps its variables unexpanded.
                    Helpers.WaitFor(() => File.ReadAllText(example + ".config").Contains("APPNAME"));
                    Assert.Contains("ConfigFolder=\"%USER_APPDATA_FOLDER%\\%APPNAME%\"", File.ReadAllText(example + ".config"));
                    Assert.False(p.HasExited);
                }
                finally
                {
                    p.Kill();
                }
            }
        }
    }
}
