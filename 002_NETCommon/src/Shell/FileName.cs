using System;
using System.IO;
using System.Runtime.InteropServices;
using System.Threading;
using System.ComponentModel;
using NETCommon.Properties;
using System.Diagnostics;
using System.Globalization;

namespace NETCommon.Shell
{
    public class FileName
    {
        /// <summary>
        /// Max number of attempts to find a unique file path.
        /// </summary>
        public const int MaxIterations = 10000;

        // Uma constante para quando o último 
        // size buffer fornecido for muito pequeno
        private const int UNIVERSAL_NAME_INFO_LEVEL = 1;
        private const int REMOTE_NAME_INFO_LEVEL = 2;
        private const int ERROR_MORE_DATA = 234;
        private const int NOERROR = 0;
        private const uint MAX_PREFERRED_LENGTH = 4294967295;
        private const int NERR_Success = 0;

        private static string tmpFolderName = "nc";

        private static string tmpPrefix = "nc";

        public static long tmpCounter = 0;

        [DllImport("mpr.dll", CharSet = CharSet.Unicode)]
        [return: MarshalAs(UnmanagedType.U4)]
        // Esta função é usada para obter um nome UNC 
        // a partir de um disco de rede mapeado
        private static extern int WNetGetUniversalNameW([MarshalAs(UnmanagedType.LPWStr)] string lpLocalPath,
                                                        [MarshalAs(UnmanagedType.U4)] int dwInfoLevel,
                                                        IntPtr lpBuffer,
                                                        [MarshalAs(UnmanagedType.U4)] ref int lpBufferSize);

        // Essa função possibilita que um buffer de memória alocado por outro 
        // processo seja liberado no contexto de outro processo.
        [DllImport("Netapi32.dll", SetLastError = true)]
        private static extern int NetApiBufferFree(IntPtr Buffer);

        [DllImport("Netapi32.dll", CharSet = CharSet.Unicode)]
        // Esta função é utilizada para obter uma lista de informações referentes aos compartilhamentos de arquivos da máquina.
        private static extern int NetShareEnum(
             string ServerName,
             int level,
             ref IntPtr bufPtr,
            uint prefmaxlen,
             ref int entriesread,
             ref int totalentries,
             ref int resume_handle
        );

        #region Structs
        // estrutura de informações de compartilhamento
        [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Unicode)]
        private struct SHARE_INFO_2
        {
            // so1_netname pode ser slash share de rede 
            public string shi2_netname;
            [MarshalAs(UnmanagedType.U4)]
            public int shi2_type;
            // Compartilhar comentarios podem ser em branco
            public string shi2_remark;
            [MarshalAs(UnmanagedType.U4)]
            public int shi2_permissions;
            [MarshalAs(UnmanagedType.U4)]
            public int shi2_max_uses;
            [MarshalAs(UnmanagedType.U4)]
            public int shi2_current_uses;
            public string shi2_path;
            public string shi2_passwd;
        }

        /// <summary>
        /// Remote Name Information
        /// </summary>
        private struct REMOTE_NAME_INFO
        {
            public IntPtr lpUniversalName;
            public IntPtr lpConnectionName;
            public IntPtr remainingPath;
        }
        #endregion

        #region Methods
        public static string ReplaceNotAllowed(string fileName, string replaceWith, bool isFile)
        {
            string result = fileName;
            char[] cs = (isFile) ? Path.GetInvalidFileNameChars() : Path.GetInvalidPathChars();
            foreach (char c in cs)
            {
                result = result.Replace(c.ToString(), replaceWith);
            }
            return result;
        }
        #endregion

        #region Properties
        /// <summary>
        /// Gets or sets the name of folder in TEMP folder for build temporary files
        /// </summary>
        /// <value>The name of the TMP folder.</value>
        public static string TmpFolderName
        {
            get { return FileName.tmpFolderName; }
            set { FileName.tmpFolderName = value; }
        }

        /// <summary>
        /// Gets or sets the tmp prefix.
        /// </summary>
        /// <value>The tmp prefix.</value>
        public static string TmpPrefix
        {
            get { return FileName.tmpPrefix; }
            set { FileName.tmpPrefix = value; }
        }
        #endregion

        #region TMP File Name methods
        /// <summary>
        /// Incs the counter.
        /// </summary>
        /// <returns></returns>
        public static long IncCounter()
        {
            return Interlocked.Increment(ref tmpCounter);
        }

        /// <summary>
        /// Prefixes the counter.
        /// </summary>
        /// <returns></returns>
        public static string PrefixCounter()
        {
            return string.Format("{0}{1}", tmpPrefix, IncCounter());
        }

        /// <summary>
        /// Gets full tmp file name for cache with specified extension
        /// </summary>
        /// <param name="ext">Extension</param>
        /// <returns>Temporary Random Path and file name</returns>
        public static string GetTempFile(string ext)
        {
            string path = Path.GetTempPath(); // ex: "c:\\users\\<user>\\local settings\\tmp\\"
            path = Path.Combine(path, TmpFolderName);
            if (!Directory.Exists(path))
            {
                Directory.CreateDirectory(path);
            }

            DateTime dt = DateTime.Now;
            string fileName = String.Format("{0}{1}_{2}.{3}"
                                            , dt.ToString("yyyyMMddHHmmss", CultureInfo.InvariantCulture)
                                            , dt.Millisecond.ToString()
                                            , PrefixCounter()
                                            , ext.Trim(new char[] { '.' }));

            path = Path.Combine(path , fileName); 

            return path;
        }

        public static void SafeDeleteFiles(string[] files)
        {
            foreach (string file in files)
            {
                SafeDeleteFile(file);
            }
        }
        #endregion

        #region Safe Files methods
        private static int maxDeleteTries = 1;

        /// <summary>
        /// When safe deleting oout files, how many times you whant to retry the deleting if the file is locked.
        /// </summary>
        /// <value>The max delete tries.</value>
        public static int MaxDeleteTries
        {
            get { return maxDeleteTries; }
            set { maxDeleteTries = value; }
        }

        /// <summary>
        /// Safe Delete File, will not throw exceptions
        /// </summary>
        /// <param name="filePath">File Path</param>
        /// <returns></returns>
        public static bool SafeDeleteFile(string filePath)
        {
            try
            {
                if (string.IsNullOrEmpty(filePath))
                    return false;
                if (!File.Exists(filePath))
                    return false;

                int n = MaxDeleteTries;
                while (n  > 0)
                {
                    try
                    {
                        File.Delete(filePath);
                        return true;
                    } 
                    catch
                    {
                        Thread.Sleep(1000);
                    }
                    n--;
                }
                return false;
            }
            catch
            {
                return false;
            }
        }
        public static bool SafeMoveFile(string src, string dst)
        {
            try
            {
                if (!FileName.SafeFileExists(src)) return false;
                return SafeCopyFile(src, dst, true) && SafeDeleteFile(src);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Safe Launch a file
        /// </summary>
        /// <param name="filePath">File Path</param>
        /// <returns>true if successfull</returns>
        public static bool SafeLaunchFile(string filePath)
        {
            try
            {
                if (!FileName.SafeFileExists(filePath)) return false;
                
                using (Process p = Process.Start(filePath))
                {
                    return true;
                }
            }
            catch
            {
                return false;
            }
        }

        public static bool SafeDeleteFolder(string folder, bool recursive)
        {
            if (string.IsNullOrEmpty(folder)) return false;

            try
            {
                if (!Directory.Exists(folder)) return false;
                Directory.Delete(folder, recursive);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool SafeClearFolder(string folder)
        {
            try
            {
                if (string.IsNullOrEmpty(folder)) return false;
                if (!Directory.Exists(folder)) return false;

                string[] fs = Directory.GetFiles(folder);
                foreach (string f in fs)
                {
                    SafeDeleteFile(f);
                }
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool SafeCopyFile(string srcFile, string dstFile, bool overwrite)
        {
            try
            {
                File.Copy(srcFile, dstFile, overwrite);
                return true;
            }
            catch
            {
                return false;
            }
        }

        public static bool SafeRenameFile(string srcFile, string dstFile)
        {
            try
            {
                File.Move(srcFile, dstFile);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Checa se arquivo existe sem gerar erros
        /// </summary>
        /// <param name="filePath">Endereo do file</param>
        /// <returns>True se o file existe</returns>
        public static bool SafeFileExists(string filePath)
        {
            if (string.IsNullOrEmpty(filePath)) return false;

            try
            {
                return File.Exists(filePath);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Checa se pasta existe sem gerar erros
        /// </summary>
        /// <param name="folderPath">Endereo da pasta</param>
        /// <returns>True se a pasta existe</returns>
        public static bool SafeFolderExists(string folderPath)
        {
            if (string.IsNullOrEmpty(folderPath)) return false;

            try
            {
                return Directory.Exists(folderPath);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Cria uma pasta sem gerar erros
        /// </summary>
        /// <param name="folder">Endereo da pasta</param>
        /// <returns>True se pasta criada com sucesso</returns>
        public static bool SafeCreateFolder(string folder)
        {
            if (string.IsNullOrEmpty(folder)) return false;

            try
            {
                if (!SafeFolderExists(folder)) Directory.CreateDirectory(folder);
                return true;
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Obtens the size, in bytes, of a file.
        /// </summary>
        /// <param name="filePath">File Path</param>
        /// <returns>Size in bytes, or 0 if the file does not exixts</returns>
        public static long SafeGetFileSize(string filePath)
        {
            try
            {
                if (string.IsNullOrEmpty(filePath)) return 0L;
                if (!File.Exists(filePath)) return 0L;
                FileInfo fi = new FileInfo(filePath);
                return fi.Length;
            }
            catch
            {
                return 0L;
            }
        }

        /// <summary>
        /// Change a file folder.
        /// </summary>
        /// <param name="file">File.</param>
        /// <param name="newFolder">New folder.</param>
        /// <returns></returns>
        public static string ChangeFolderOfFile(string file, string newFolder)
        {
            return Path.Combine(newFolder, Path.GetFileName(file));
        }

        /// <summary>
        /// Verifica se um arquivo existe em outro endereo de pasta
        /// </summary>
        /// <param name="fileNameOrPath">Arquivo Completo ou apenas o nome do arquivo</param>
        /// <param name="anotherFolder">Nova Pasta</param>
        /// <returns>True se o arquivo existir na nova Pasta</returns>
        public static bool IsFileExistsInAnotherFolder(string fileNameOrPath, string anotherFolder)
        {
            string fp = "";

            if (fileNameOrPath.IndexOf('\\') >= 0)
                fp = FileName.ChangeFolderOfFile(fileNameOrPath, anotherFolder);
            else
                fp = Path.Combine(anotherFolder, fileNameOrPath);

            try
            {
                return File.Exists(fp);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Generates a file path unused.
        /// </summary>
        /// <param name="fileName">Original file path</param>
        /// <returns>New file path, different of format (filenameExtesion), example (myDocument(2).doc)</returns>
        public static string GetUniquePath(string fileName, int maxIterations)
        {
            try
            {
                if (!File.Exists(fileName)) return fileName;

                string folder = Path.GetDirectoryName(fileName);
                string fn = Path.GetFileNameWithoutExtension(fileName);
                string ext = Path.GetExtension(fileName);

                for (int i = 1; i < maxIterations; i++)
                {
                    string p = string.Format("{0} ({1}){2}", fn, i, ext);
                    string fp = Path.Combine(folder, p);
                    if (!File.Exists(fp)) return fp;
                }

                throw new FileNameException(Resources.strErrUniquePath);
            }
            catch (FileNameException)
            {
                throw;
            }
            catch (Exception ex)
            {
                throw new FileNameException(Resources.strErrUniquePath, ex);
            }
        }

        /// <summary>
        /// Generates a file path unused.
        /// </summary>
        /// <param name="fileName">Original file path</param>
        /// <returns>New file path, different of format (filenameExtesion), example (myDocument(2).doc)</returns>
        public static string GetUniquePath(string fileName)
        {
            return GetUniquePath(fileName, MaxIterations);
        }

        #endregion

        #region UNC Names methods
        /// <summary>
        /// *******
        /// GetUNCPath traduz o local path de um path UNC
        /// mesmo se o mesmo for enviado no format UNC 
        /// ou no format comum de local path com driver (c:\dir or user1.. ..)
        /// e vice-versa   
        /// e retorna em forma de URI
        /// ****** 
        /// </summary>
        /// <param name="path"></param>
        /// <returns>retorna uri UNC</returns>
        public static string GetUNCPath(string path)
        {
            return GetUNCPath(path, false);
        }

        public static string GetUNCPath(string path, bool throwOnError)
        {
            try
            {
                path = path.TrimEnd(new char[] { '\\' }) + "\\";
                Uri u = new Uri(path);
                if (u.IsUnc) return path;

                string dirLocalPath = "";
                int i = path.IndexOf(':');
                if (i > 0)
                {
                    dirLocalPath = path.Substring(0, i) + ":\\";
                }
                else return path;

                RemoteNameInfo rni = GetRemoteNameInfo(path, false);
                if(rni == null)
                {
                    string unc = @"\\" + Environment.MachineName + @"\";
                    string sp = GetSharePath(dirLocalPath);
                    if (sp != "") unc += sp;
                    else return path;

                    return (unc + path.Substring(i+1)).TrimEnd(new char[]{'\\'});
                }
                return rni.UniversalName.TrimEnd(new char[] { '\\' });
            }
            catch(Exception ex)
            {
                if (throwOnError) throw ex;
                return "";
            }
        }

        private static string GetSharePath(string localPath)
        {
            int EntriesRead = 0;
            int TotalEntries = 0;
            int Resume = 0;
            int result = 0;
            do
            {
                IntPtr pBuf = IntPtr.Zero;
                try
                {
                    result = NetShareEnum(
                                                null,
                                                REMOTE_NAME_INFO_LEVEL,
                                                ref pBuf,
                                                MAX_PREFERRED_LENGTH,
                                                ref EntriesRead,
                                                ref TotalEntries,
                                                ref Resume);
                    if (result == NERR_Success || result == ERROR_MORE_DATA)
                    {
                        IntPtr tmp = pBuf;
                        for (int i = 0; i < EntriesRead; i++)
                        {
                            SHARE_INFO_2 strSI2 = (SHARE_INFO_2)Marshal.PtrToStructure(tmp, typeof(SHARE_INFO_2));
                            if (strSI2.shi2_path.ToLower() == localPath.ToLower())
                            {
                                return strSI2.shi2_netname;
                            }
                            tmp = new System.IntPtr(tmp.ToInt64() + Marshal.SizeOf(typeof(SHARE_INFO_2)));
                        }
                    }
                }
                finally
                {
                    if (pBuf != IntPtr.Zero)
                        NetApiBufferFree(pBuf);
                }
            }
            while (result == FileName.ERROR_MORE_DATA);

            return "";
        }

        /// <summary>
        /// Obtains the UNC to a specified path. Throws an exception if path does not link to a UNC or remote path.
        /// </summary>
        /// <param name="path">Path</param>
        /// <param name="throwOnError"></param>
        /// <returns></returns>
        public static RemoteNameInfo GetRemoteNameInfo(string path, bool throwOnError)
        {
            try
            {
                int size = 0;
                // just call the fxn with a 0 buffer size to get the required buffer size back
                int mpr = 0;
                IntPtr buffer = IntPtr.Zero;

                if ((mpr = FileName.WNetGetUniversalNameW(path, FileName.REMOTE_NAME_INFO_LEVEL, (IntPtr)System.IntPtr.Size, ref size)) != FileName.ERROR_MORE_DATA)
                {
                    throw new Win32Exception(mpr);
                }
                // allocate a structure of the right size
                buffer = Marshal.AllocCoTaskMem(size);
                try
                {
                    // read the structure and return the UNC path
                    if ((mpr = FileName.WNetGetUniversalNameW(path, FileName.REMOTE_NAME_INFO_LEVEL, buffer, ref size)) != FileName.NOERROR)
                        throw new Win32Exception(mpr);

                    FileName.REMOTE_NAME_INFO rn = (FileName.REMOTE_NAME_INFO)Marshal.PtrToStructure(buffer, typeof(FileName.REMOTE_NAME_INFO));
                    return new RemoteNameInfo(Marshal.PtrToStringAuto(rn.lpUniversalName), Marshal.PtrToStringAuto(rn.lpConnectionName), Marshal.PtrToStringAuto(rn.remainingPath));
                }
                finally
                {
                    // release the memory allocated
                    if (buffer != IntPtr.Zero)
                        Marshal.FreeCoTaskMem(buffer);
                }
            }
            catch (Exception e)
            {
                if (throwOnError) throw e;
                else return null;
            }
        }

        /// <summary>
        /// Change a file folder.
        /// </summary>
        /// <param name="file">File.</param>
        /// <param name="fileRootFolder">Who's the old root folder that new folder will replace.</param>
        /// <param name="newRootFolder">New folder.</param>
        /// <returns>The path of a new file existing in new Root Folder</returns>
        public static string ChangeFolderOfFile(string file, string fileRootFolder, string newRootFolder)
        {
            string newFolder;
            string oldFolder;

            string fileFolder = Path.GetDirectoryName(file);

            oldFolder = fileFolder.TrimEnd(new char[]{'\\'});
            oldFolder = oldFolder.ToLower().Replace(fileRootFolder.ToLower().TrimEnd(new char[] { '\\' }), "").TrimStart(new char[] { '\\' }).TrimEnd(new char[] { '\\' }).Trim();

            newFolder = newRootFolder.TrimEnd(new char[] { '\\' });

            if (oldFolder != "")
            {
                newFolder = newFolder + '\\' + oldFolder;
            }

            newFolder += '\\';
            newFolder += Path.GetFileName(file);
            return newFolder;
        }

        /// <summary>
        /// Change a file folder.
        /// </summary>
        /// <param name="file">File.</param>
        /// <param name="fileRootFolder">Who's the old root folder that new folder will replace.</param>
        /// <param name="newRootFolder">New folder.</param>
        /// <param name="createFolder">Indicates if you want to create new folder if doesn't exists</param>
        /// <returns>The path of a new file existing in new Root Folder</returns>
        public static string ChangeFolderOfFile(string file, string fileRootFolder, string newRootFolder, bool createFolder)
        {
            string newFile = ChangeFolderOfFile(file, fileRootFolder, newRootFolder);
            if (createFolder)
            {
                string newFolder = Path.GetDirectoryName(newFile);
                FileName.SafeCreateFolder(newFolder);
            }
            return newFile;
        }

        public static bool IsPathEqual(string p1, string p2)
        {
            string np1 = p1.ToLower().TrimEnd(new char[] { }).TrimEnd(new char[] {'\\'}).TrimEnd(new char[] { });
            string np2 = p2.ToLower().TrimEnd(new char[] { }).TrimEnd(new char[] { '\\' }).TrimEnd(new char[] { });
            return (np1 == np2);
        }
        #endregion
    }
}
