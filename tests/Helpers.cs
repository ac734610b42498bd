using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.IO;
using System.Linq;
using System.Windows.Forms;

// The UI tests share one display and its keyboard focus.
[assembly: Xunit.CollectionBehavior(DisableTestParallelization = true)]

namespace Tests
{
    static class Helpers
    {
        public static string BinDir
        {
            get { return AppDomain.CurrentDomain.BaseDirectory; }
        }

        public static string NewTempDir()
        {
            string dir = Path.Combine(Path.GetTempPath(), "nctests", Guid.NewGuid().ToString("N"));
            Directory.CreateDirectory(dir);
            return dir;
        }

        /// <summary>Copies a program of the build with its libraries into a new folder; returns its path.</summary>
        public static string CopyProgram(string exe)
        {
            string dir = NewTempDir();
            foreach (string file in Directory.GetFiles(BinDir, "*.dll").Concat(new[] { exe, exe + ".config" }))
                File.Copy(Path.Combine(BinDir, file), Path.Combine(dir, Path.GetFileName(file)));
            return Path.Combine(dir, exe);
        }

        /// <summary>Runs a program of the build under mono, as its users start it.</summary>
        public static Process Start(string exe, string args, Dictionary<string, string> env = null)
        {
            ProcessStartInfo psi = new ProcessStartInfo("mono", "\"" + Path.Combine(BinDir, exe) + "\" " + args)
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
                WorkingDirectory = BinDir,
            };
            if (env != null)
                foreach (KeyValuePair<string, string> v in env)
                    psi.EnvironmentVariables[v.Key] = v.Value;
            return Process.Start(psi);
        }

        public static int Run(string exe, string args, out string output)
        {
            using (Process p = Start(exe, args))
            {
                output = p.StandardOutput.ReadToEnd();
                if (!p.WaitForExit(60000))
                    p.Kill();
                return p.ExitCode;
            }
        }

        /// <summary>Waits for an X window with the title and presses Return in it, as a user would.</summary>
        public static bool PressReturnIn(string title)
        {
            Process search = Process.Start(new ProcessStartInfo("timeout", "30 xdotool search --sync --name \"" + title + "\"")
            {
                UseShellExecute = false,
                RedirectStandardOutput = true,
            });
            string window = search.StandardOutput.ReadLine();
            search.WaitForExit();
            if (string.IsNullOrEmpty(window))
                return false;
            System.Threading.Thread.Sleep(1000);
            Process.Start("xdotool", "windowfocus --sync " + window).WaitForExit();
            Process.Start("xdotool", "key Return").WaitForExit();
            return true;
        }

        /// <summary>Polls the condition for up to 20 seconds and asserts that it came true.</summary>
        public static void WaitFor(Func<bool> condition)
        {
            for (int i = 0; i < 200 && !condition(); i++)
                System.Threading.Thread.Sleep(100);
            Xunit.Assert.True(condition());
        }

        /// <summary>Runs the action while a timer closes each modal dialog it opens; returns their captions.</summary>
        public static List<string> CloseDialogs(Action action)
        {
            List<string> captions = new List<string>();
            using (Timer timer = new Timer { Interval = 300 })
            {
                timer.Tick += (sender, e) =>
                {
                    foreach (Form f in Application.OpenForms.Cast<Form>().Where(f => f.Modal).ToList())
                    {
                        captions.Add(f.Text);
                        f.Close();
                    }
                };
                timer.Start();
                action();
            }
            return captions;
        }
    }
}
