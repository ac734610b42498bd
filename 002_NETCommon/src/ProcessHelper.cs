using System.Diagnostics;

namespace NETCommon
{
    /// <summary>
    /// Provides the generic helper method.
    /// </summary>
    public static class ProcessHelper
    {
        //---------------------------------------------------------------------
        #region Process Operations
        /// <summary>
        /// Kill the process by friendly name.
        /// </summary>
        /// <param name="friendlyName">System.Process.ProcessName</param>
        public static void KillProcess(string friendlyName)
        {
            try
            {

                Process[] processes = Process.GetProcessesByName(friendlyName);
                foreach (Process p in processes)
                {
                    KillProcess(p, true);
                }
            }
            catch
            {
            }
        }

        /// <summary>
        /// Kills the specified process, optionally frees its resources.
        /// </summary>
        /// <param name="p">The process to end.</param>
        /// <param name="freeResources">Whether to free the process resources after killing it.</param>
        public static void KillProcess(Process p, bool freeResources)
        {
            try
            {
                try
                {
                    p.Kill();
                }
                catch
                {
                    // already killed
                }
            }
            finally
            {
                if (freeResources)
                    FreeProcessResources(p);
            }                
        }
        /// <summary>
        /// Releases the resources used by the specified process.
        /// </summary>
        /// <param name="process"></param>
        public static void FreeProcessResources(Process process)
        {
            try
            {
                process.Close();
            }
            finally
            {
                process.Dispose();
            }
        }

        /// <summary>
        /// Releases the resources used by the specified processes.
        /// </summary>
        /// <param name="processes"></param>
        public static void FreeProcessesResources(Process[] processes)
        {
            foreach (Process p in processes)
                FreeProcessResources(p);
        }
        #endregion
    }
}
