/*
 * Example of NETCommon: NETApplication.Init asks for the configuration folder with ConfigFolderForm
 * (App.config leaves ConfigFolder empty), then a BaseForm shows a NavigationControl with an about
 * panel and a file/folder selection control.
 */
using System;
using System.Windows.Forms;
using NETCommon.App;
using NETCommon.UI.Controls;
using NETCommon.UI.Forms;

namespace NETCommonExample
{
    static class Program
    {
        [STAThread]
        static void Main(string[] args)
        {
            Application.EnableVisualStyles();
            if (!NETApplication.Init(args, "NETCommon Example", "NETCommonExample"))
                return;

            CommonAboutControl about = new CommonAboutControl();
            about.Init("NETCommon Example");
            NavigationControl navigation = new NavigationControl { Dock = DockStyle.Fill };
            navigation.Items.Add(new NavigationItem("About", null, about));
            navigation.Items.Add(new NavigationItem("File or folder", null, new FileFolderSelectionControl()));

            BaseForm form = new BaseForm { Text = NETApplication.GetAppTitleWithVersion(), Size = new System.Drawing.Size(640, 400) };
            form.Controls.Add(navigation);
            Application.Run(form);
        }
    }
}
