/*
 * About panel that shows an application title, a version read from an assembly, two support links
 * and a button that starts the licence manager. One of the Init overloads must be called to fill
 * the labels; the shorter overloads fall back first to the entry assembly and then to built-in
 * support links. Link clicks hand the link's text to the shell.
 */
using System;
using System.Windows.Forms;
using System.Diagnostics;
using System.Reflection;

using NETCommon.Shell;
using System.IO;

namespace NETCommon.UI.Controls
{
    /// <summary>
    /// Summary description for CommonAboutControl.
    /// </summary>
    public partial class CommonAboutControl : System.Windows.Forms.UserControl
    {

        public CommonAboutControl() {
            InitializeComponent();
            // Looks for LicMan.exe in the folder returned by Folders.GetGalviVelFolder; any
            // failure, such as a missing file, is ignored and nothing is shown. The using disposes
            // the returned Process object at once, and the started program keeps running.
            this.btnPAM.Click += (sender, e) => {
                try {
                    string licManPath = Path.Combine(Folders.GetGalviVelFolder(), "LicMan.exe");
                    using (Process.Start(licManPath)) { }
                } catch { }
            };
            this.lnkSupportEmail.Click += (sender, e) => ProcessLink(this.lnkSupportEmail);
            this.lnkSupportPage.Click += (sender, e) => ProcessLink(this.lnkSupportPage);
        }

        /// <summary>
        /// The label text itself is the target, so Init must set a URL or mailto: string for the
        /// shell to open. Start failures are swallowed.
        /// </summary>
        private void ProcessLink(LinkLabel link) {
            try {
                Process.Start(link.Text);
            } catch { }
        }

        public void Init(Assembly asm, string appTitle, string supportUrl, string supportEmail) {
            this.labelAppTitle.Text =  appTitle;
            this.labelAppVer.Text = "v" + asm.GetName().Version.ToString(3);
            this.lnkSupportPage.Text = supportUrl;
            this.lnkSupportEmail.Text = supportEmail;
        }

        public void Init(string appTitle, string supportUrl, string supportEmail) {
            // Uses the assembly of the running executable, not this library, so the version shown
            // is the application's.
            Init(System.Reflection.Assembly.GetEntryAssembly(), appTitle, supportUrl, supportEmail);
        }

        public void Init(string appTitle) {
            Init(appTitle, "http://support.vendor.example", "mailto:support@vendor.example");
        }

        protected override void OnLoad(EventArgs e) {
            base.OnLoad(e);

            // wortk around - sofern man auf dem label TabStop = true lässt, wird es unter Vista nach 
            // dem Öffnen beim ersten Mal der Dialog nicht richtig neu gezeichnet (noch vor dem Drücken des OK Buttons)
            this.lnkSupportEmail.TabStop = false;
            this.lnkSupportPage.TabStop = false;
        }
    }
}
