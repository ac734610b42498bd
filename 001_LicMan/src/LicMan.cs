/*
 * Main window of the Product Activation Manager. Lists the registered applications and, for the
 * selected one, this machine's code and the stored licences; activates online through
 * Program.DoActivation, stores a manual licence key after checking it with Manual.GetIDs, and
 * edits the proxy settings of Program.Proxy.
 */
using System;
using System.Collections.Generic;
using System.Drawing;
using System.Windows.Forms;
using Microsoft.Win32;
using m1;

namespace LicMan
{
    public class LicMan : Form
    {
        /// <summary>
        /// Each value under this key is named by an application ID and holds that application's
        /// description. ShowApplications lists these values.
        /// </summary>
        private const string AppsKey = @"SOFTWARE\GalviVel\Applications";
        /// <summary>
        /// Each value under this key is named by an application ID. Its text is a run of
        /// "key|description|+|" entries, which ReadLicenses splits and ManualActivation rewrites.
        /// </summary>
        private const string LicenseKey = @"SOFTWARE\GalviVel\License";

        /// <summary>
        /// The controls are fields so that the event handlers can read them. The Name set on some
        /// of them below is what Controls.Find looks up.
        /// </summary>
        private ComboBox cboApps = new ComboBox();
        private TextBox txtMachineCode = new TextBox();
        private ListBox lstLicenses = new ListBox();
        private TextBox txtUserId = new TextBox();
        private TextBox txtUserPw = new TextBox();
        private TextBox txtKey = new TextBox();
        private CheckBox chkUseProxy = new CheckBox();
        private CheckBox chkBypass = new CheckBox();
        private TextBox txtProxyAddress = new TextBox();
        private TextBox txtProxyPort = new TextBox();
        private TextBox txtProxyUser = new TextBox();
        private TextBox txtProxyPw = new TextBox();

        public LicMan()
        {
            Text = "Product Activation Manager";
            Icon = Properties.Resources.keys;
            BackgroundImage = Properties.Resources.GRAD;
            BackgroundImageLayout = ImageLayout.Stretch;
            FormBorderStyle = FormBorderStyle.FixedSingle;
            MaximizeBox = false;
            ClientSize = new Size(520, 500);

            Controls.Add(new PictureBox { Image = Properties.Resources.logo_x_key_300x71, Location = new Point(10, 10), Size = new Size(300, 71), BackColor = Color.Transparent });

            AddLabel("Application:", 10, 95);
            cboApps.Name = "cboApps";
            cboApps.DropDownStyle = ComboBoxStyle.DropDownList;
            AddAt(cboApps, 130, 92, 380);
            AddLabel("Machine code:", 10, 122);
            txtMachineCode.Name = "txtMachineCode";
            txtMachineCode.ReadOnly = true;
            AddAt(txtMachineCode, 130, 119, 380);
            AddLabel("Licences:", 10, 149);
            lstLicenses.Name = "lstLicenses";
            // AddAt returns the control, so its height can be set after the width.
            AddAt(lstLicenses, 130, 146, 380).Height = 70;

            AddLabel("User ID:", 10, 232);
            txtUserId.Name = "txtUserId";
            AddAt(txtUserId, 130, 229, 150);
            AddLabel("Password:", 290, 232);
            txtUserPw.Name = "txtUserPw";
            txtUserPw.PasswordChar = '*';
            AddAt(txtUserPw, 360, 229, 150);
            AddButton("btnActivate", "Activate online", 360, 256, (sender, e) =>
            {
                // With no application selected, for example when the registry lists none, the
                // button does nothing.
                if (SelectedAppId == null) return;
                Program.DoActivation(SelectedAppId, txtUserId.Text, txtUserPw.Text);
                // The list is read from the registry again after the call, so it shows whatever is
                // stored there now.
                ShowLicenses();
            });

            AddLabel("Licence key:", 10, 295);
            txtKey.Name = "txtKey";
            AddAt(txtKey, 130, 292, 380);
            AddButton("btnManual", "Activate manually", 360, 319, (sender, e) => ManualActivation());

            chkUseProxy.Text = "Use proxy";
            AddAt(chkUseProxy, 10, 360, 110);
            chkBypass.Text = "Bypass proxy for local addresses";
            AddAt(chkBypass, 130, 360, 380);
            AddLabel("Proxy address:", 10, 390);
            AddAt(txtProxyAddress, 130, 387, 230);
            AddLabel("Port:", 370, 390);
            AddAt(txtProxyPort, 410, 387, 100);
            AddLabel("Proxy user:", 10, 417);
            AddAt(txtProxyUser, 130, 414, 150);
            AddLabel("Password:", 290, 417);
            txtProxyPw.PasswordChar = '*';
            AddAt(txtProxyPw, 360, 414, 150);
            AddButton("btnSaveProxy", "Save proxy", 360, 441, (sender, e) => SaveProxy());

            // The proxy fields are filled once, when the window opens. Edits reach Program.Proxy
            // only through SaveProxy.
            chkUseProxy.Checked = Program.Proxy.UseProxy;
            chkBypass.Checked = Program.Proxy.Bypass;
            txtProxyAddress.Text = Program.Proxy.Address;
            txtProxyPort.Text = Program.Proxy.Port.ToString();
            txtProxyUser.Text = Program.Proxy.User;
            txtProxyPw.Text = Program.Proxy.Password;

            // This handler is attached before ShowApplications selects index 0. That selection
            // then fills the machine code and the licences at start-up; attached later, both would
            // stay empty until the user picked another entry.
            cboApps.SelectedIndexChanged += (sender, e) =>
            {
                // The string from new M1(appId, 0, 3).V() is shown here. ManualActivation compares
                // a key's host ID with this text, so the two must match character for character.
                txtMachineCode.Text = SelectedAppId == null ? "" : (string)new M1(SelectedAppId, 0, 3).V();
                ShowLicenses();
            };
            ShowApplications();
        }

        /// <summary>
        /// Sets the position and width, then adds the control to the form. Check boxes and labels
        /// get a transparent back colour so the stretched background image shows through them.
        /// </summary>
        private Control AddAt(Control control, int x, int y, int width)
        {
            control.Location = new Point(x, y);
            control.Width = width;
            if (control is CheckBox || control is Label)
                control.BackColor = Color.Transparent;
            Controls.Add(control);
            return control;
        }

        private void AddLabel(string text, int x, int y)
        {
            AddAt(new Label { Text = text, AutoSize = true }, x, y, 110);
        }

        private void AddButton(string name, string text, int x, int y, EventHandler click)
        {
            Button button = new Button { Name = name, Text = text, Height = 25 };
            button.Click += click;
            AddAt(button, x, y, 150);
        }

        /// <summary>
        /// Each combo item is a KeyValuePair of application ID and description. The result is null
        /// while nothing is selected.
        /// </summary>
        private string SelectedAppId
        {
            get { return cboApps.SelectedItem == null ? null : ((KeyValuePair<string, string>)cboApps.SelectedItem).Key; }
        }

        private void ShowApplications()
        {
            // The Format handler only changes the shown text, for example "APP1 - Editor". The
            // item itself stays the pair that SelectedAppId and ManualActivation cast back.
            cboApps.FormattingEnabled = true;
            cboApps.Format += (sender, e) =>
            {
                KeyValuePair<string, string> app = (KeyValuePair<string, string>)e.ListItem;
                e.Value = app.Key + " - " + app.Value;
            };
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(AppsKey))
            {
                // If the key is missing, the list stays empty and no selection is made, so the
                // machine code and licences stay blank.
                if (key == null) return;
                // Every value name counts as an application ID. Its data becomes the description,
                // or "" when it has none.
                foreach (string appId in key.GetValueNames())
                    cboApps.Items.Add(new KeyValuePair<string, string>(appId, key.GetValue(appId, "").ToString()));
            }
            // Setting the index raises SelectedIndexChanged, which fills the rest of the window.
            if (cboApps.Items.Count > 0)
                cboApps.SelectedIndex = 0;
        }

        /// <summary>
        /// Reads the "key|description|+|" entries stored for the application.
        /// </summary>
        private List<string[]> ReadLicenses(string appId)
        {
            // Returns an empty list when the key or the value is missing, or when the value is not
            // a string.
            List<string[]> licenses = new List<string[]>();
            using (RegistryKey key = Registry.LocalMachine.OpenSubKey(LicenseKey))
            {
                string value = key == null ? null : key.GetValue(appId) as string;
                if (value == null) return licenses;
                // Splitting on "|+|" and then at the first '|' turns "KEY1|One|+|KEY2|Two|+|" into
                // ["KEY1","One"] and ["KEY2","Two"]. An entry with no '|' or starting with '|' (t
                // <= 0) is skipped. A description that itself contains '|' stays whole in the
                // second part.
                foreach (string entry in value.Split(new string[] { "|+|" }, StringSplitOptions.RemoveEmptyEntries))
                {
                    int t = entry.IndexOf('|');
                    if (t > 0)
                        licenses.Add(new string[] { entry.Substring(0, t), entry.Substring(t + 1) });
                }
            }
            return licenses;
        }

        private void ShowLicenses()
        {
            // Cleared first, so switching to another application or to no selection leaves no old
            // rows.
            lstLicenses.Items.Clear();
            if (SelectedAppId == null) return;
            foreach (string[] license in ReadLicenses(SelectedAppId))
                lstLicenses.Items.Add(license[1] + " (" + license[0] + ")");
        }

        private void ManualActivation()
        {
            string appId = SelectedAppId;
            // The key is trimmed and upper-cased. It is compared and stored in this form, so " abc
            // " and "ABC" count as the same key.
            string lic = txtKey.Text.Trim().ToUpper();
            string hostId = null;
            string licAppId = null;
            try
            {
                // Any exception from GetIDs is ignored. The IDs then keep null unless GetIDs set
                // them, and the check below rejects the key.
                new Manual().GetIDs(lic, out hostId, out licAppId);
            }
            catch
            {
            }
            // The key is accepted only when an application is selected, its host ID equals the
            // shown machine code, and its application ID equals the selected one. Otherwise
            // nothing is stored.
            if (appId == null || hostId != txtMachineCode.Text || licAppId != appId)
            {
                MessageBox.Show("Wrong licence key.", "Product Activation Manager");
                return;
            }

            List<string[]> licenses = ReadLicenses(appId);
            // A key that is already stored leaves the registry unchanged, though the field is
            // still cleared.
            if (!licenses.Exists(l => l[0] == lic))
            {
                // The whole value is rebuilt from the parsed entries, and the new one is appended.
                // "KEY1|One|+|" plus key K2 for "Editor" becomes "KEY1|One|+|K2|Editor|+|".
                // Entries that ReadLicenses skipped are dropped in the rewrite.
                string s = "";
                foreach (string[] license in licenses)
                    s += license[0] + "|" + license[1] + "|+|";
                // The description stored with the key is the application's description from the
                // combo item.
                string desc = ((KeyValuePair<string, string>)cboApps.SelectedItem).Value;
                // CreateSubKey also creates the License key when it does not exist yet.
                using (RegistryKey key = Registry.LocalMachine.CreateSubKey(LicenseKey))
                    key.SetValue(appId, s + lic + "|" + desc + "|+|");
            }
            txtKey.Text = "";
            ShowLicenses();
        }

        private void SaveProxy()
        {
            int port;
            // TryParse leaves port at 0 when the text is empty or not a number, so such input is
            // saved as port 0.
            int.TryParse(txtProxyPort.Text, out port);
            Program.Proxy.UseProxy = chkUseProxy.Checked;
            Program.Proxy.Bypass = chkBypass.Checked;
            Program.Proxy.Address = txtProxyAddress.Text;
            Program.Proxy.Port = port;
            Program.Proxy.User = txtProxyUser.Text;
            Program.Proxy.Password = txtProxyPw.Text;
            Program.Proxy.Save();
        }
    }
}
