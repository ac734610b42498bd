/*
 * Lets the program load referenced assemblies from a fixed subfolder of the machine's common
 * program files folder when normal probing fails. A single shared instance is reached through
 * Current. Calling Init on it registers a handler on the current AppDomain's AssemblyResolve
 * event. The handler rebuilds a DLL path from the requested assembly name and loads that file.
 */
using System;
using System.Reflection;
using System.IO;

namespace NETCommon.App
{
    public class CommonComponentPolicy
    {
        static CommonComponentPolicy current; 
        private CommonComponentPolicy() { }

        private Assembly CurrentDomain_AssemblyResolve(object sender, ResolveEventArgs args)
        {
            try
            {
                string commonProgramsPath = Environment.GetFolderPath(Environment.SpecialFolder.CommonProgramFiles);
                commonProgramsPath = Path.Combine(commonProgramsPath, "GalviVel");
                // Keeps only the simple name before the first comma of the full assembly name and
                // appends ".dll". A name with no comma makes Substring throw, and the catch turns
                // that into a null result, which tells the runtime the assembly was not resolved
                // here.
                string assemblyName = args.Name.Substring(0, args.Name.IndexOf(','))+".dll";
                string dllPath = Path.Combine(commonProgramsPath, assemblyName);
                return Assembly.LoadFile(dllPath);
            }
            catch { return null; }
        }

        static bool init = false;
        /// <summary>
        /// init
        /// </summary>
        public void Init()
        {
            // The flag is static, so repeated Init calls register the handler once per process.
            if (init) return;
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            init = true;
        }

        public static CommonComponentPolicy Current
        {
            get
            {
                // Created lazily on first access; later reads return the same object.
                if (current == null) current = new CommonComponentPolicy();
                return current;
            }
        }
    }
}
