/*
 * Wraps the Windows Service Control Manager through advapi32 P/Invoke to delete a service and to
 * read or change the account it logs on as. One SCM handle is kept in scmHandle. Each public
 * operation opens that handle if needed and closes it afterwards only if it was closed on entry. A
 * caller that calls OpenSCManager first can therefore run several operations on one handle and
 * release it with CloseSCManager or Dispose. Service handles are opened with full access and
 * closed in finally blocks, and failures come back as false or null rather than as exceptions.
 */
using System;
using System.Runtime.InteropServices;

namespace NETCommon.Services
{
    /// <summary>
    /// SCM
    /// </summary>
    public class SCM:System.IDisposable
    {
      // *** START OF PUBLIC EMUS ***
      public const uint SC_MANAGER_ALL_ACCESS				= 0x000F003F;
      /// <summary>
      /// Evaluates to 0x000F01FF: the service-specific rights 0x0001 through 0x0100 combined with
      /// 0x000F0000.
      /// </summary>
      public const uint SERVICE_ALL_ACCESS				    = (0x000F0000|0x0001|0x0002|0x0004|0x0008|0x0010|0x0020|0x0040|0x0080|0x0100);
      // Do not change the value of a service config parameter.
      public const uint SERVICE_NO_CHANGE                   = 0xffffffff;
      /// <summary>
      /// Win32 error code that GetServiceAccount expects after its first, size-probing query.
      /// </summary>
      public const uint ERROR_INSUFFICIENT_BUFFER           = 122;

      // *** END OF PUBLIC EMUS ***
      

      [StructLayout(LayoutKind.Sequential)]
      private struct QUERY_SERVICE_CONFIG
      {
            /// <summary>
            /// Fields follow the native QUERY_SERVICE_CONFIG order with sequential layout, so
            /// PtrToStructure can read the buffer; the string fields are native pointers that
            /// marshalling copies into managed strings.
            /// </summary>
            public uint serviceType;
            public uint startType;
            public uint errorControl;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string binaryPath;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string loadGroupOrder;

            public uint tagId;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string dependencies;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string serviceStartName;

            [MarshalAs(UnmanagedType.LPTStr)]
            public string displayName;
      };
      


      /// <summary>
      /// Returns IntPtr.Zero on failure; the wrapper below relies on that.
      /// </summary>
      [DllImport("advapi32.dll", CharSet=CharSet.Auto)]
      private static extern IntPtr OpenSCManager(
            string machineName,
            string databaseName,
            uint desiredAccess
            );


      [DllImport("advapi32.dll", CharSet=CharSet.Auto)]
      private static extern int CloseServiceHandle(
            IntPtr serviceHandle
            );

      [DllImport("advapi32.dll", CharSet=CharSet.Auto)]
      private static extern int DeleteService(IntPtr serviceHandle);

      [DllImport("advapi32.dll", CharSet=CharSet.Auto, SetLastError=true)]
      private static extern int ChangeServiceConfig(
            IntPtr serviceHandle,
            uint serviceType,
            uint startType,
            uint errorControl,
            string binaryPath,
            string loadGroupOrder,
            uint tagId,
            string dependencies,
            string serviceStartName,
            string password,
            string displayName
            );

      [DllImport("advapi32.dll", CharSet=CharSet.Auto, SetLastError=true)]
      private static extern IntPtr OpenService(
           IntPtr scmHandle,
           string serviceName,
           uint desiredAccess
           );


      [DllImport("advapi32.dll",CharSet=CharSet.Auto, SetLastError=true)]
      private static extern int QueryServiceConfig(
            IntPtr serviceHandle,
            IntPtr qsc,
            uint   buffSize,
            out uint bytesNeeded
            );

      [DllImport("kernel32.dll",CharSet=CharSet.Auto)]
      private  static extern uint GetLastError();

      /// <summary>
      /// Zero means no SCM handle is held; IsSCManagerOpen and CloseSCManager both test for it.
      /// </summary>
      private IntPtr	scmHandle = IntPtr.Zero;
      
      /// <summary>
      /// SCM
      /// </summary>
      public SCM()
      {     
      }

      /// <summary>
      /// IsSCManagerOpen
      /// </summary>
      public bool IsSCManagerOpen
      {
          get
          {
              return (scmHandle != IntPtr.Zero);
          }
      }

      /// <summary>
      /// Open the SCM on the local machine.
      /// </summary>
      
      public bool OpenSCManager()
      {
          if (IsSCManagerOpen)
              return true;
          // Assigns and tests in one expression; on failure scmHandle is Zero again, so the next
          // call retries the open.
          return (scmHandle = OpenSCManager(null, null, SC_MANAGER_ALL_ACCESS)) != System.IntPtr.Zero;
      }

      /// <summary>
      /// DeleteService
      /// </summary>
      /// <param name="serviceName"></param>
      public bool DeleteService(string serviceName)
      {
          // wasClosed is true when the SCM was closed on entry, and in that case the outer finally
          // closes it again.
          bool wasClosed = !IsSCManagerOpen;
          try
          {
              if (OpenSCManager())
              {
                  // Gives Zero when the service does not exist or access is refused, which leads
                  // to false.
                  IntPtr serviceHandle = OpenService(scmHandle, serviceName, SERVICE_ALL_ACCESS);
                  try
                  {
                      if (serviceHandle != IntPtr.Zero)
                      {
                          // Nonzero means Windows accepted the delete request; the service handle
                          // is still closed by the finally below.
                          return (DeleteService(serviceHandle) != 0);
                      }
                  }
                  finally
                  {
                      if (serviceHandle != IntPtr.Zero)
                          CloseServiceHandle(serviceHandle);
                  }
              }
              return false;
          }
          finally
          {
              if (wasClosed)
                  CloseSCManager();
          }
      }

      public void CloseSCManager()
      {
          try
          {
              // Calling this when nothing is open does nothing, and the finally resets the field
              // even if CloseServiceHandle throws.
              if (scmHandle != IntPtr.Zero)
              {
                  CloseServiceHandle(scmHandle);
              }
          }
          finally
          {
              scmHandle = IntPtr.Zero;
          }
      }

      
      /// <summary>
      /// ChangeServiceAccount
      /// </summary>
      public bool ChangeServiceAccount(string serviceName, string account, string password)
      {
            // Same open-and-close rule as DeleteService: the SCM is closed at the end only if this
            // call opened it.
            bool wasClosed = !IsSCManagerOpen;
            try
            {
                if (!OpenSCManager())
                    return false;

                IntPtr serviceHandle = OpenService(scmHandle, serviceName, SERVICE_ALL_ACCESS);
                try
                {
                    if (serviceHandle == IntPtr.Zero)
                        return false;
                    // SERVICE_NO_CHANGE for the three numeric settings and null for the strings
                    // leave those settings as they are, so only the logon account and password
                    // change.
                    int retval = ChangeServiceConfig(serviceHandle, SERVICE_NO_CHANGE, SERVICE_NO_CHANGE, 
                        SERVICE_NO_CHANGE, null, null, 0, null, account, password, null);
                    return (retval != 0);
                }
                finally
                {
                    if (serviceHandle != IntPtr.Zero) 
                        CloseServiceHandle(serviceHandle);
                }
            }
            finally
            {
                if (wasClosed)
                    CloseSCManager();
            }
      }

      /// <summary>
      /// GetServiceAccount
      /// </summary>
      public string GetServiceAccount(string serviceName)
      {
          bool wasClosed = !IsSCManagerOpen;
          try
          {
              if (!OpenSCManager())
                  return null;
              IntPtr serviceHandle = OpenService(scmHandle, serviceName, SERVICE_ALL_ACCESS);
              // Returns before the inner try, so no service handle needs closing here; the outer
              // finally still handles the SCM.
              if (serviceHandle == IntPtr.Zero)
                  return null;
              try
              {
                  IntPtr qscHandle = IntPtr.Zero;
                  uint needed = 0;
                  // The first call passes no buffer and a size of 0 only to learn the required
                  // size in needed; it is expected to fail with ERROR_INSUFFICIENT_BUFFER.
                  int ret = QueryServiceConfig(serviceHandle, IntPtr.Zero, 0, out needed);
                  if (ret == 0)
                  {
                      uint lastErr = (uint)Marshal.GetLastWin32Error();
                      // Any other error means the service configuration could not be queried at
                      // all.
                      if (lastErr != ERROR_INSUFFICIENT_BUFFER)
                          return null;
                      // needed covers the structure plus the strings it points to, since they
                      // share one buffer.
                      qscHandle = Marshal.AllocHGlobal((int)needed);
                      try
                      {
                          ret = QueryServiceConfig(serviceHandle, qscHandle, needed, out needed);
                          if (ret == 0)
                              return null;
                          // The structure and its strings are copied into managed memory here,
                          // before the finally frees the native buffer.
                          QUERY_SERVICE_CONFIG qsc  = (QUERY_SERVICE_CONFIG) Marshal.PtrToStructure(qscHandle, typeof(QUERY_SERVICE_CONFIG));
                          return qsc.serviceStartName;
                      }
                      finally
                      {
                          Marshal.FreeHGlobal(qscHandle);
                      }
                  }
                  // Reached only if the zero-size call succeeds, which leaves no data to read.
                  return null;
              }
              finally
              {
                  if (serviceHandle != IntPtr.Zero)
                      CloseServiceHandle(serviceHandle);
              }
          }
          finally
          {
              if (wasClosed)
                  CloseSCManager();
          }
      }

      #region IDisposable Members

      public void Dispose()
      {
          // Only the SCM handle can outlive a call, because every service handle is closed before
          // its method returns.
          CloseSCManager();
      }

      #endregion
    }


}
