/*
 * Detects whether another copy of the running program is already active and brings that copy's
 * window forward. The static constructor runs once, before first use. It looks up the first other
 * process with the same executable name and enumerates top-level windows to remember one owned by
 * that process. ActivateAnotherInstance checks first for a named event, and falls back on the
 * remembered process. If neither is found, it creates the event and returns false, so a later
 * launch can detect this one.
 */
using System;
using System.Runtime.InteropServices;
using System.Diagnostics;
using System.IO;

namespace NETCommon.App
{
    public static class OneInstance
    {
        delegate int EnumProc(IntPtr hwnd, int lParam);
        [DllImport("User32.dll")]
        static extern int SetActiveWindow(IntPtr hwnd);
        [DllImport("User32.dll")]
        static extern int SetForegroundWindow(IntPtr hwnd);
        [DllImport("User32.dll")]
        static extern int EnumWindows(EnumProc proc, int lParam);
        [DllImport("User32.dll")]
        static extern int GetWindowThreadProcessId(IntPtr hwnd, ref int processId);
        [DllImport("User32.dll")]
        static extern int ShowWindow(IntPtr hwnd, int show);

        [DllImport("Kernel32.dll")]
        static extern IntPtr CreateEvent(IntPtr lpEventAttributes, int bManualReset, int bIntialState, string lpName);
        [DllImport("Kernel32.dll")]
        static extern bool CloseHandle(IntPtr hObject);
        [DllImport("Kernel32.dll", SetLastError = true)]
        static extern IntPtr OpenEvent(uint dwDesiredAccess, bool bInheritHandle, string lpName);

        static private string GetProcessName()
        {
            return Path.GetFileNameWithoutExtension(Process.GetCurrentProcess().MainModule.FileName);
        }

        /// <summary>
        /// Static field initializers run before this body, so anotherProcessId and
        /// anotherWindowHandle start at zero here. They change only if a match is found.
        /// </summary>
        static OneInstance()
        {
            Process[] thisProcesses = Process.GetProcessesByName(GetProcessName());
            foreach (Process p in thisProcesses)
            {
                // The current process has the same name, so its own id is skipped; only the first
                // other match is kept.
                if (p.Id != Process.GetCurrentProcess().Id)
                {
                    anotherProcessId = p.Id;
                    break;
                }
            }
            // The process id is passed as lParam so the callback can compare each window's owner
            // against it.
            EnumWindows(new EnumProc(EnumProcCallback), anotherProcessId);
        }

        public static bool ActivateAnotherInstance(string eventName, IntPtr windowHandle)
        {
            // A non-zero handle means some process has already created an event with this name.
            IntPtr e = OpenEvent(0x001F0003, false, eventName);
            //check the event instead of processes because some other process may has the same process name
            if (e != IntPtr.Zero)
            {
                CloseHandle(e);
                // An explicit windowHandle takes priority over the window found at startup. If
                // both are zero, the method still reports that another instance exists.
                if (windowHandle != IntPtr.Zero)
                {
                    ShowWindow(windowHandle, 1);
                    SetForegroundWindow(windowHandle);
                    SetActiveWindow(windowHandle);
                }
                else if (anotherWindowHandle != IntPtr.Zero)
                {
                    ShowWindow(anotherWindowHandle, 1);
                    SetForegroundWindow(anotherWindowHandle);
                    SetActiveWindow(anotherWindowHandle);
                }
                return true;
            }
            else if (anotherProcessId != 0)
            {
                if (anotherWindowHandle != IntPtr.Zero)
                {
                    ShowWindow(anotherWindowHandle, 1);
                    SetForegroundWindow(anotherWindowHandle);
                    SetActiveWindow(anotherWindowHandle);
                }
                return true;
            }
            else
            {
                // The returned handle is neither closed nor stored, so the named event stays in
                // existence for as long as this process runs. False tells the caller that this is
                // the first instance.
                CreateEvent(IntPtr.Zero, 0, 0, eventName);
                return false;
            }
        }

        static private int EnumProcCallback(IntPtr hwnd, int lParam)
        {
            int processId = 0;
            GetWindowThreadProcessId(hwnd, ref processId);
            if (processId == lParam)
            {
                anotherWindowHandle = hwnd;
                // Returning 0 stops EnumWindows at the first window owned by the target process;
                // returning 1 continues the enumeration.
                return 0;
            }
            return 1;
        }

        static private IntPtr anotherWindowHandle = IntPtr.Zero;
        static private int anotherProcessId = 0;
    }
}
