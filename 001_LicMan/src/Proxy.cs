/*
 * Holds the proxy settings used for web service calls. The constructor asks the system proxy which
 * server it would use for a fixed URL, and turns the proxy on with that host and port when the
 * answer differs from the URL. Load then overwrites every field whose value exists under the Proxy
 * registry key, and Save writes all six fields back. The password field holds a 128-character
 * masked form: the setter masks through Crypt and the getter unmasks through Decrypt, so the
 * registry also stores and returns the masked form.
 */
using System;
using Microsoft.Win32;
using System.Windows.Forms;
using System.Net;

namespace LicMan
{
    public class Proxy
    {
        bool useProxy;
        /// <summary>
        /// Starts true, so unless the registry says otherwise, local addresses skip the proxy once
        /// SetProxy copies this into BypassProxyOnLocal.
        /// </summary>
        bool bypass=true;
        String address = "";
        int port;
        string user = "";
        string password = "";

        public Proxy()
        {
            IWebProxy p = WebRequest.GetSystemWebProxy();
            if (p != null)
            {
                Uri t = new Uri("http://www.vendor.example");
                Uri u=null;
                // GetProxy returns the same URI when no proxy applies, and Uri's != compares by
                // value. A direct connection therefore leaves useProxy false.
                if ((u = p.GetProxy(t)) != t)
                {
                    address = u.Host;
                    port = u.Port;
                    useProxy = true;
                }
            }
            Load();
        }

        public void Save()
        {
            try
            {
                    RegistryKey key = Registry.LocalMachine.CreateSubKey(@"SOFTWARE\GalviVel\Proxy");
                    // Booleans are stored as DWORD 1 or 0 because Load casts them back with (int).
                    key.SetValue("proxy-use", useProxy?1:0);
                    key.SetValue("proxy-bypass", bypass ? 1 : 0);
                    key.SetValue("proxy-address", address);
                    key.SetValue("proxy-port", port);
                    key.SetValue("proxy-user", user);
                    key.SetValue("proxy-password", password);
                    key.Close();
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Product Activation Manager");
            }
        }

        /// <summary>
        /// A value is applied only if present. A value of an unexpected registry type makes its
        /// cast throw, which skips every later value and shows a message box regardless of
        /// Program's Silent flag.
        /// </summary>
        public void Load()
        {
            try
            {
                    RegistryKey key = Registry.LocalMachine.OpenSubKey(@"SOFTWARE\GalviVel\Proxy");
                    if (key != null)
                    {
                        object o;
                        o = key.GetValue("proxy-use");
                        if (o != null)
                        {
                            useProxy = ((int)o != 0);
                        }

                        o = key.GetValue("proxy-bypass");
                        if (o != null)
                        {
                            bypass = ((int)o != 0);
                        }

                        o = key.GetValue("proxy-address");
                        if (o != null)
                        {
                            address = (string)o;
                        }

                        o = key.GetValue("proxy-port");
                        if (o != null)
                        {
                            port = (int)o;
                        }

                        o = key.GetValue("proxy-user");
                        if (o != null)
                        {
                            user = (string)o;
                        }

                        o = key.GetValue("proxy-password");
                        if (o != null)
                        {
                            password = (string)o;
                        }


                        key.Close();
                    }
            }
            catch (Exception e)
            {
                MessageBox.Show(e.Message, "Product Activation Manager");
            }
        }

        public bool UseProxy
        {
            get { return useProxy; }
            set { useProxy = value; }
        }

        public bool Bypass
        {
            get { return bypass; }
            set { bypass = value; }
        }

        public String Address
        {
            get { return address; }
            set { address = value; }
        }

        public int Port
        {
            get { return port; }
            set { port = value; }
        }

        public String User
        {
            get { return user; }
            set { user = value; }
        }

        public String Password
        {
            get { return Decrypt(password); }
            set { password = Crypt(value); }
        }

        /// <summary>
        /// Fills 128 characters with random values from 0 to 255. For a string of length n, it XORs
        /// character j with filler cs[j] and stores the result at 127 - n + j, and cs[127] holds n
        /// + 33. Example "ab": cs[125] = cs[0] ^ 'a', cs[126] = cs[1] ^ 'b', cs[127] = (char)35.
        /// The pad and data regions stay disjoint only while n is at most 63.
        /// </summary>
        internal string Crypt(string s)
        {
            char[] cs = new char[128];
            Random rnd = new Random();
            for (int i = 0; i < 128; i++)
                cs[i] = (char)(rnd.Next() % 256);

            for (int i = 127 - s.Length; i < 127; i++)
                cs[i] = (char)((cs[i - 127 + s.Length] ^ s[i - 127 + s.Length])& 0xff);

            cs[127] = (char)((s.Length + 33));
            return new string(cs);
        }

        /// <summary>
        /// A stored value that is not 128 characters long, such as the empty default, is replaced
        /// by a fresh mask of "", so the getter returns "". The length is read from the last
        /// character, and each data character is XORed with its pad from the start of the array.
        /// </summary>
        private string Decrypt(string s)
        {
            if (s.Length != 128)
                s = Crypt("");

            char[] cs = s.ToCharArray();            
            int l = cs[127] - 33;
            string s2 = "";
            for (int i = 127 - l; i < 127; i++)
                s2 = s2 + (char)((cs[i] ^ cs[i - 127 + l]) & 0xff);
            
            return s2;
        }
    }
}
