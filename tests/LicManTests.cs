/*
 * Runs LicMan.exe under mono from a fresh copy of the build, against a local LicenseServer on a
 * free port whose SOAP address is written into the copy's config, and checks the registry
 * afterwards. Each test uses a random application ID so its registry values cannot clash, and
 * Dispose stops the server and deletes that ID's values under the Applications and License keys.
 * The proxy test points the service at another host and accepts the connection on its own
 * listener. The rights test gives the process its own registry through MONO_REGISTRY_PATH, and the
 * window test builds the form in this process.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Net.Sockets;
using System.Text.RegularExpressions;
using System.Threading.Tasks;
using System.Windows.Forms;
using Microsoft.Win32;
using Xunit;

namespace Tests
{
    public class LicManTests : IDisposable
    {
        private const string AppsKey = @"SOFTWARE\GalviVel\Applications";
        private const string LicenseKey = @"SOFTWARE\GalviVel\License";
        private const string ProxyKey = @"SOFTWARE\GalviVel\Proxy";

        /// <summary>
        /// "T" plus eight upper-case hex digits, for example "T1A2B3C4D".
        /// </summary>
        private readonly string appId = "T" + Guid.NewGuid().ToString("N").Substring(0, 8).ToUpper();
        /// <summary>
        /// Each test gets its own copy, because SetServiceUrl rewrites that copy's config file.
        /// </summary>
        private readonly string licMan = Helpers.CopyProgram("LicMan.exe");
        private readonly LicenseServer.LicenseServer server;

        public LicManTests()
        {
            int port = FreePort();
            server = new LicenseServer.LicenseServer("http://127.0.0.1:" + port + "/ProductActivation/");
            server.Start();
            SetServiceUrl("http://127.0.0.1:" + port + "/ProductActivation/Service.asmx");
        }

        public void Dispose()
        {
            server.Stop();
            foreach (string key in new[] { AppsKey, LicenseKey })
                using (RegistryKey k = Registry.LocalMachine.OpenSubKey(key, true))
                    if (k != null) k.DeleteValue(appId, false);
        }

        private static int FreePort()
        {
            // Port 0 lets the system pick an unused port. The listener is stopped again so the
            // server can bind it.
            TcpListener l = new TcpListener(IPAddress.Loopback, 0);
            l.Start();
            int port = ((IPEndPoint)l.LocalEndpoint).Port;
            l.Stop();
            return port;
        }

        private void SetServiceUrl(string url)
        {
            string config = File.ReadAllText(licMan + ".config");
            // Every value="http..." attribute in the config is replaced with the given URL.
            File.WriteAllText(licMan + ".config", Regex.Replace(config, "value=\"http[^\"]*\"", "value=\"" + url + "\""));
        }

        private static object Value(string key, string name)
        {
            // Gives null when either the key or the value is missing.
            using (RegistryKey k = Registry.LocalMachine.OpenSubKey(key))
                return k == null ? null : k.GetValue(name);
        }

        private int LicMan(string args)
        {
            string output;
            // The program's output is read and discarded; only the exit code is checked.
            return Helpers.Run(licMan, args, out output);
        }

        [Fact]
        public void Install_RegistersTheApplication()
        {
            Assert.Equal(0, LicMan("/INSTALL APPID=" + appId + " \"APPDESC=Test app\" /SILENT"));

            Assert.Equal("Test app", Value(AppsKey, appId));
        }

        [Fact]
        public void Activate_IsRefusedByTheLicenceServer_AndStoresNoLicence()
        {
            Assert.Equal(0, LicMan("/ACTIVATE APPID=" + appId + " USERID=user USERPW=secret /SILENT"));

            // The server answers NoLicense, so no licence value may exist for the ID.
            Assert.Null(Value(LicenseKey, appId));
        }

        [Fact]
        public async Task ProxyOptions_SendTheCallThroughTheProxy()
        {
            // This host is never contacted directly; only the proxy listener below receives a
            // connection.
            SetServiceUrl("http://licserver.test/ProductActivation/Service.asmx");
            TcpListener proxy = new TcpListener(IPAddress.Loopback, 0);
            proxy.Start();
            int port = ((IPEndPoint)proxy.LocalEndpoint).Port;

            using (var p = Helpers.Start(licMan, "/ACTIVATE APPID=" + appId + " USERID=user USERPW=secret /SILENT /USEPROXY PROXYADDRESS=127.0.0.1 PROXYPORT=" + port))
            {
                var accept = proxy.AcceptTcpClientAsync();
                // The test fails if LicMan does not connect to the proxy within 30 seconds.
                Assert.Same(accept, await Task.WhenAny(accept, Task.Delay(30000)));
                using (TcpClient client = await accept)
                {
                    string requestLine = new StreamReader(client.GetStream()).ReadLine();
                    Assert.StartsWith("POST http://licserver.test/ProductActivation/Service.asmx ", requestLine);
                }
                proxy.Stop();
                // After the proxy connection closes without an answer, LicMan must still exit
                // within 30 seconds.
                Assert.True(p.WaitForExit(30000));
            }
            Assert.Null(Value(LicenseKey, appId));

            // The saved proxy password is kept encrypted and reads back as given.
            new global::LicMan.Proxy { Password = "proxy-secret" }.Save();
            // The stored registry value must differ from the plain text, while a newly read Proxy
            // gives the plain text back.
            Assert.NotEqual("proxy-secret", Value(ProxyKey, "proxy-password"));
            Assert.Equal("proxy-secret", new global::LicMan.Proxy().Password);
            // Deleting the Proxy key keeps the saved settings from reaching other tests.
            Registry.LocalMachine.DeleteSubKey(ProxyKey, false);
        }

        [Fact]
        public void WithoutAdminRights_ItRefusesToRun()
        {
            // A registry where the vendor's key cannot be created: a file stands in its place.
            string registry = Helpers.NewTempDir();
            Directory.CreateDirectory(Path.Combine(registry, "LocalMachine", "software"));
            // A plain file sits where the vendor's key would be created in mono's file-based
            // registry layout, so creating that key fails.
            File.WriteAllText(Path.Combine(registry, "LocalMachine", "software", "galvivel"), "");
            var env = new Dictionary<string, string> { { "MONO_REGISTRY_PATH", registry } };
            using (var p = Helpers.Start(licMan, "/INSTALL APPID=" + appId + " APPDESC=x /SILENT", env))
            {
                // The program must show a window with its caption. Pressing Return dismisses it so
                // the process can end.
                Assert.True(Helpers.PressReturnIn("Product Activation Manager"));
                Assert.True(p.WaitForExit(30000));
            }
            // The refused run must leave the application unregistered in the real registry.
            Assert.Null(Value(AppsKey, appId));
        }

        [Fact]
        public void MainWindow_ListsApplicationAndLicences_AndRejectsAWrongManualKey()
        {
            // The registry is seeded directly, with one stored licence entry for the window to
            // list.
            Registry.LocalMachine.CreateSubKey(AppsKey).SetValue(appId, "Window test");
            Registry.LocalMachine.CreateSubKey(LicenseKey).SetValue(appId, "KEY1|Licence one|+|");

            using (Form form = new global::LicMan.LicMan())
            {
                form.Show();
                ComboBox apps = (ComboBox)form.Controls.Find("cboApps", false)[0];
                // Selecting the item raises SelectedIndexChanged, which fills the machine code and
                // licence list.
                apps.SelectedItem = apps.Items.Cast<KeyValuePair<string, string>>().Single(a => a.Key == appId);

                Assert.Matches("^[A-Z0-9]{16}$", form.Controls.Find("txtMachineCode", false)[0].Text);
                ListBox licenses = (ListBox)form.Controls.Find("lstLicenses", false)[0];
                Assert.Equal(new object[] { "Licence one (KEY1)" }, licenses.Items.Cast<object>());

                // This key cannot match this machine's code and application, so it takes the
                // rejection path.
                form.Controls.Find("txtKey", false)[0].Text = "ABCDE-FGHIJ-KLMNO-PQRST";
                var dialogs = Helpers.CloseDialogs(() => ((Button)form.Controls.Find("btnManual", false)[0]).PerformClick());

                // Exactly one dialog, the error message, must appear, and the stored licences must
                // stay as seeded.
                Assert.Equal(new[] { "Product Activation Manager" }, dialogs);
                Assert.Equal("KEY1|Licence one|+|", Value(LicenseKey, appId));
            }
        }
    }
}
