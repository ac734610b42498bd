/*
 * Entry point of the license manager. Main first proves write access under HKLM by creating and
 * deleting a test key, and exits with a message if that fails. With command-line arguments it runs
 * without the form: it parses switches and key=value settings, copies any proxy settings into the
 * shared Proxy instance, then either registers an application (Install) or requests and stores a
 * license (DoActivation). With no arguments it opens the LicMan form. Each Service instance passes
 * through SetProxy, so the shared proxy settings apply to every call.
 */
using System;
using System.Windows.Forms;
using LicMan.WebReference;
using System.Security.Cryptography;
using m1;
using System.Net;
using Microsoft.Win32;
using System.Net.NetworkInformation;

namespace LicMan
{
    static class Program
    {
        /// <summary>
        /// Shared by the whole program. Its constructor reads the system proxy and then the
        /// registry, and Main's command-line values can later overwrite those settings.
        /// </summary>
        private static Proxy proxy = new Proxy();
        public static Proxy Proxy
        {
            get { return proxy; }
        }

        /// <summary>
        /// Set by /SILENT; when true, Install and DoActivation skip all their message boxes.
        /// </summary>
        private static bool Silent = false;

        /// <summary>
        /// Der Haupteinstiegspunkt für die Anwendung.
        /// </summary>
        [STAThread]
        static void Main(string[] argv)
        {
            Application.EnableVisualStyles();
            Application.SetCompatibleTextRenderingDefault(false);

            // Creating and deleting a Test subkey under HKLM succeeds only with write rights
            // there, and Install and DoActivation both write under that subtree. Any exception
            // leaves admin false.
            bool admin = false;
            try
            {
                RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\GalviVel\Test");
                key.Close();
                key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\GalviVel", true);
                key.DeleteSubKey("Test");
                key.Close();
                admin = true;
            }
            catch
            {
            }
            if (!admin)
            {
                MessageBox.Show("You have not enough rights to use the License Manager application", "Product Activation Manager");
                return;
            }

            if (argv != null)
            {
                bool activate = false;
                bool install = false;

                string appId = "";
                string appDesc = "";
                string userId = "";
                string userPassword = "";

                bool useProxy = false;
                bool proxyBypass = false;
                String proxyAddress = "";
                int proxyPort=0;
                string proxyUser = "";
                string proxyPassword ="";


                // Any argument at all, even an unrecognized one, selects the headless path, which
                // returns without ever showing the form.
                if (argv.Length > 0)
                {
                    // Every argument is tested against every pattern, so the order does not matter
                    // and a later duplicate overwrites an earlier one. Prefixes match
                    // case-insensitively but values keep their case, with surrounding double
                    // quotes trimmed. The length tests use >, so for example "APPID=" with nothing
                    // after it is ignored.
                    foreach (string arg in argv)
                    {
                        if (arg.ToUpper() == "/SILENT")
                            Silent = true;

                        if (arg.ToUpper() == "/INSTALL")
                            install = true;

                        if (arg.ToUpper() == "/ACTIVATE")
                            activate = true;

                        if (arg.ToUpper() == "/USEPROXY")
                            useProxy = true;

                        if (arg.Length > 6 && arg.Substring(0, 6).ToUpper() == "APPID=")
                            appId = arg.Substring(6).Trim(new char[] { '"' });

                        if (arg.Length > 8 && arg.Substring(0, 8).ToUpper() == "APPDESC=")
                            appDesc = arg.Substring(8).Trim(new char[] { '"' });

                        if (arg.Length > 7 && arg.Substring(0, 7).ToUpper() == "USERID=")
                            userId = arg.Substring(7).Trim(new char[] { '"' });

                        if (arg.Length > 7 && arg.Substring(0, 7).ToUpper() == "USERPW=")
                            userPassword = arg.Substring(7).Trim(new char[] { '"' });

                        // Only the value "yes", in any case, sets bypass; any other value leaves
                        // it false.
                        if (arg.Length > 12 && arg.Substring(0, 12).ToUpper() == "PROXYBYPASS=")
                        {
                            string s = arg.Substring(12).ToLower().Trim(new char[] { '"' });
                            if (s == "yes")
                                proxyBypass = true;
                        }

                        if (arg.Length > 13 && arg.Substring(0, 13).ToUpper() == "PROXYADDRESS=")
                            proxyAddress = arg.Substring(13).Trim(new char[] { '"' });

                        // TryParse leaves proxyPort at 0 when the text is not a number. Quotes are
                        // not trimmed here, so a quoted port also yields 0.
                        if (arg.Length > 10 && arg.Substring(0, 10).ToUpper() == "PROXYPORT=")
                        {
                            string s = arg.Substring(10);
                            int.TryParse(s, out proxyPort);
                        }

                        if (arg.Length > 10 && arg.Substring(0, 10).ToUpper() == "PROXYUSER=")
                            proxyUser = arg.Substring(10).Trim(new char[] { '"' });

                        if (arg.Length > 8 && arg.Substring(0, 8).ToUpper() == "PROXYPW=")
                            proxyPassword = arg.Substring(8).Trim(new char[] { '"' });


                    }

                    // Command-line proxy values replace the loaded ones only when /USEPROXY is
                    // present. Assigning Password stores the value in its masked form through
                    // Proxy.Crypt.
                    if (useProxy)
                    {
                        Proxy.UseProxy = useProxy;
                        Proxy.Address = proxyAddress;
                        Proxy.Bypass = proxyBypass;
                        Proxy.Port = proxyPort;
                        Proxy.User = proxyUser;
                        Proxy.Password = proxyPassword;
                    }

                    // The two switches are exclusive: /INSTALL alone runs Install and /ACTIVATE
                    // alone runs DoActivation. When both are given, or neither, no action runs.
                    if (install && !activate)
                    {
                        Install(appId, appDesc);
                    }

                    if (!install)
                    {
                        if (activate)
                        {
                            DoActivation(appId, userId, userPassword);
                        }
                    }
                    return;
                }
            }

            Application.Run(new LicMan());
        }

        /// <summary>
        /// Asks the service, logged in as Guest with an empty password, for the application's
        /// description, and uses it instead of APPDESC when it is not empty. Any service failure is
        /// ignored, so registration still goes ahead with the command-line description. The ID is
        /// written as a value name under Applications with the description as its data; an empty ID
        /// writes nothing.
        /// </summary>
        private static void Install(string appID, string appDesc)
        {

            try
            {
                WebReference.Service svc = ProductActivation.GetInstance("Guest", "");
                SetProxy(svc);
                string s = svc.GetAppDescription(appID);
                if (!string.IsNullOrEmpty(s))
                    appDesc = s;
            }
            catch { }

            if (appID.Length > 0)
            {
                try
                {

                    RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\GalviVel\Applications");
                    key.SetValue(appID, appDesc);
                }
                catch
                {
                    if (!Silent)
                        MessageBox.Show("Failed to register application", "Product Activation Manager");
                }
            }
        }
        
        /// <summary>
        /// The string returned by m1.V() is sent as the machineCode argument of both service calls.
        /// Activation only proceeds when GetLicensesOf succeeds and returns exactly one license.
        /// That license is then activated, and its key and description are merged into the registry
        /// value named after appId.
        /// </summary>
        public static void DoActivation(string appId, string userId, string userPassword)
        {
            try
            {
                M1 m1 = new M1(appId, 0, 3);
                string mc = (string)m1.V();

                Service svc = ProductActivation.GetInstance(userId, userPassword);
                SetProxy(svc);
                LicenseResult result = svc.GetLicensesOf(appId, mc);
                if (result.ErrorCode == ActivationError.Success)
                {
                    // When zero or several licenses come back, the method ends without writing
                    // anything and without any message.
                    if (result.Licenses.Length == 1)
                    {
                        RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\GalviVel\License");
                        if (key != null)
                        {
                            ActivationResult result2 = svc.ActivateLicense(result.Licenses[0].LicenseID, mc);
                            if (result2.ErrorCode == ActivationError.Success)
                            {
                                // A successful result with an empty LicenseKey stores nothing and
                                // shows nothing.
                                if (!string.IsNullOrEmpty(result2.LicenseKey))
                                {
                                    bool b = false;
                                    // The stored value is a list of "key|description" entries,
                                    // each followed by "|+|". The default "" turns a missing value
                                    // into an empty list. A value of another registry type fails
                                    // the string check, and nothing is written.
                                    object o = key.GetValue(appId, "");
                                    if (o != null)
                                    {
                                        if (o.GetType() == typeof(string))
                                        {
                                            string s = o as string;
                                            string s2 = "";
                                            // Rebuilds the list in s2 and replaces the description
                                            // of an entry whose key matches. Example: with
                                            // "K1|Old|+|" and result key K1 with description New,
                                            // s2 becomes "K1|New|+|" and b is true. With result
                                            // key K9, the loop keeps "K1|Old|+|" and the append
                                            // below adds "K9|New|+|".
                                            while (s.Length > 0)
                                            {
                                                int t = s.IndexOf("|+|");
                                                string eintrag = "";
                                                // The test is t > 0, so a separator at the very
                                                // start does not split; the whole remainder becomes
                                                // one entry.
                                                if (t > 0)
                                                {
                                                    eintrag = s.Substring(0, t);
                                                    s = s.Substring(t + 3);
                                                }
                                                else
                                                {
                                                    eintrag = s;
                                                    s = "";
                                                }

                                                t = eintrag.IndexOf('|');
                                                // Entries with no '|' after their first character
                                                // are dropped from the rewritten value.
                                                if (t > 0)
                                                {
                                                    string key1 = eintrag.Substring(0, t);
                                                    string key2 = eintrag.Substring(t + 1);
                                                    if (key1 == result2.LicenseKey)
                                                    {
                                                        key2 = result2.Description;
                                                        b = true;
                                                    }
                                                    s2 = s2 + key1 + "|" + key2 + "|+|";

                                                }
                                            }

                                            if (!b)
                                                s2 = s2 + result2.LicenseKey + "|" + result2.Description + "|+|";
                                            key.SetValue(appId, s2);
                                            key.Close();
                                        }
                                    }
                                }
                            }
                            else
                            {
                                // The five messages cover every non-Success value of
                                // ActivationError. Success itself is handled in the branch above.
                                if (!Silent)
                                {
                                    if (result2.ErrorCode == ActivationError.UnknownCustomer)
                                        MessageBox.Show("Wrong user or password.", "Product Activation Manager");
                                    if (result2.ErrorCode == ActivationError.UnknownApplication)
                                        MessageBox.Show("Wrong application ID.", "Product Activation Manager");
                                    if (result2.ErrorCode == ActivationError.Unknown)
                                        MessageBox.Show("Activation unknown error", "Product Activation Manager");
                                    if (result2.ErrorCode == ActivationError.NoLicense)
                                        MessageBox.Show("Activation unavailable.", "Product Activation Manager");
                                    if (result2.ErrorCode == ActivationError.Expired)
                                        MessageBox.Show("Activation expired.", "Product Activation Manager");
                                }
                            }

                        }
                    }
                }
                else
                {
                    if (!Silent)
                    {
                        if (result.ErrorCode == ActivationError.UnknownCustomer)
                            MessageBox.Show("Wrong user or password.", "Product Activation Manager");
                        if (result.ErrorCode == ActivationError.UnknownApplication)
                            MessageBox.Show("Wrong application ID.", "Product Activation Manager");
                        if (result.ErrorCode == ActivationError.Unknown)
                            MessageBox.Show("Activation unknown error", "Product Activation Manager");
                        if (result.ErrorCode == ActivationError.NoLicense)
                            MessageBox.Show("Activation unavailable.", "Product Activation Manager");
                        if (result.ErrorCode == ActivationError.Expired)
                            MessageBox.Show("Activation expired.", "Product Activation Manager");
                    }

                }

            }
            catch (Exception ex)
            {
                // Walks the InnerException chain so the box shows every nested message, outermost
                // first, each followed by " | ".
                if (!Silent)
                {
                    string s = "";
                    do
                    {
                        s += ex.Message + " | ";
                        ex = ex.InnerException;
                    }
                    while (ex != null);
                    MessageBox.Show(s, "Product Activation Manager");
                }
            }
        }

        /// <summary>
        /// Does nothing when UseProxy is false, which leaves the client's default proxy behaviour
        /// in place. When a user name is set, explicit credentials are used, and Proxy.Password
        /// hands back the unmasked text. Otherwise the current Windows user's default credentials
        /// are sent to the proxy.
        /// </summary>
        public static void SetProxy(Service svc)
        {
            if (proxy.UseProxy)
            {
                WebProxy p = new WebProxy(proxy.Address, proxy.Port);
                p.BypassProxyOnLocal = proxy.Bypass;
                if (!string.IsNullOrEmpty(proxy.User))
                {
                    p.Credentials = new NetworkCredential(proxy.User, proxy.Password);
                    p.UseDefaultCredentials = false;
                }
                else
                {
                    p.UseDefaultCredentials = true;
                }
                svc.Proxy = p;
            }
        }
    }
}
