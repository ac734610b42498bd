/*
 * Searches directory trees for subdirectories or files, matching files against a set of lowercase
 * extensions. It raises FileSearchEvent for each directory found, each matching file, and each
 * directory that could not be listed. GetDirectories recurses through GetDirs. When asked to
 * include subdirectories, GetFiles first collects every subdirectory that way, scans each one, and
 * then scans the starting directory itself. A positive MaxFilesToRead stops the search once that
 * many matches are collected. Listing errors do not propagate; they arrive as event arguments with
 * Error set.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace NETCommon
{
    public class FileSearch
    {
        /// <summary>
        /// Holds lowercased extensions without separators; an empty list means every file matches.
        /// </summary>
        private List<String> extensions = new List<String>();
        /// <summary>
        /// Zero or a negative value means there is no limit on matched files.
        /// </summary>
        private int maxFileToRead = 0;
        /// <summary>
        /// Only copied into each event's RootDirectoryPath; the search starts at the directory
        /// passed to GetFiles or GetDirectories, not here.
        /// </summary>
        private String rootDirectory = "";

        public FileSearch()
        {
        }

        public FileSearch(String filter)
        {
            ExtensionFilter = filter;
        }

        public int MaxFilesToRead
        {
            get { return maxFileToRead; }
            set { maxFileToRead = value; }
        }

        public String RootDirectory
        {
            get { return rootDirectory; }
            set { rootDirectory = value; }
        }

        /// <summary>
        /// The getter joins the stored extensions with ';' and trims the trailing separator, so
        /// setting "Jpg;png,gif" reads back as "jpg;png;gif". The setter replaces the whole list,
        /// lowercasing the value, splitting it on ';' or ',' and dropping empty pieces. Entries are
        /// compared exactly, so write them without dots or spaces.
        /// </summary>
        public string ExtensionFilter
        {
            get
            {
                String res = "";

                foreach (String ext in extensions)
                    res += ext + ";";

                res = res.Trim(new char[] { ';', ',' });

                return res;
            }
            set
            {
                if (value == null)
                    throw new ArgumentNullException("value");

                extensions.Clear();
                extensions.AddRange(value.ToLower().Split(new char[] { ';', ',' }, StringSplitOptions.RemoveEmptyEntries));
            }
        }

        /// <summary>
        /// Compares the path's extension, lowercased and with its leading dot removed, against the
        /// list; a file with no extension matches only when the list is empty.
        /// </summary>
        private bool IsExtMatch(String path)
        {
            return extensions.Count == 0 || extensions.Contains(System.IO.Path.GetExtension(path).ToLower().TrimStart(new char[] { '.' }));
        }

        /// <summary>
        /// Adds every immediate subdirectory of dir and raises an event for each, then recurses
        /// into each one if sub is set, so a directory's children are all added before any of their
        /// own subdirectories. If one directory cannot be listed, an error event is raised for it
        /// and its siblings are still walked.
        /// </summary>
        private void GetDirs(String dir, bool sub, List<String> dirs)
        {
            try
            {
                String[] currDirs = System.IO.Directory.GetDirectories(dir);

                foreach (String d in currDirs)
                {
                    dirs.Add(d);
                    OnFileSearchEvent(new FileSearchEventArgs(rootDirectory, d, "", null));
                }

                if (sub)
                {
                    foreach (String d in currDirs)
                        GetDirs(d, sub, dirs);
                }
            }
            catch (Exception ex)
            {
                OnFileSearchEvent(new FileSearchEventArgs(rootDirectory, dir, "", ex));
            }
        }

        /// <summary>
        /// Returns the subdirectories below directory, excluding the start directory itself; the
        /// result is empty if it cannot be listed.
        /// </summary>
        public String[] GetDirectories(String directory, bool subdirectories)
        {
            List<String> res = new List<string>();
            GetDirs(directory, subdirectories, res);

            return res.ToArray();
        }

        /// <summary>
        /// With sub set, scans every directory returned by GetDirectories (which also raises the
        /// directory events) and then the start directory, so the start directory's files come
        /// last. A positive limit can be reached before the start directory is scanned at all.
        /// </summary>
        private void GetFiles(String dir, bool sub, List<String> files)
        {
            if (sub)
            {
                String[] dirs = GetDirectories(dir, sub);
                foreach (String d in dirs)
                {
                    // A directory whose files cannot be listed raises an error event, and the scan
                    // moves on to the next directory.
                    try
                    {
                        String[] currFiles = System.IO.Directory.GetFiles(d);
                        foreach (String f in currFiles)
                        {
                            if (IsExtMatch(f))
                            {
                                files.Add(f);
                                OnFileSearchEvent(new FileSearchEventArgs(rootDirectory, d, f, null));
                                // This return leaves the whole method, not just the current
                                // directory.
                                if (maxFileToRead > 0 && files.Count >= maxFileToRead)
                                    return;
                            }
                            // Sleep(0) gives the rest of the time slice to other ready threads
                            // between files.
                            Thread.Sleep(0);
                        }
                    }
                    catch (Exception ex)
                    {
                        OnFileSearchEvent(new FileSearchEventArgs(rootDirectory, d, "", ex));
                    }
                    Thread.Sleep(0);
                }
            }

            try
            {
                String[] currFiles = System.IO.Directory.GetFiles(dir);
                foreach (String f in currFiles)
                {
                    if (IsExtMatch(f))
                    {
                        files.Add(f);
                        OnFileSearchEvent(new FileSearchEventArgs(rootDirectory, dir, f, null));
                        Thread.Sleep(0);
                        if (maxFileToRead > 0 && files.Count >= maxFileToRead)
                            return;
                    }
                }
            }
            catch (Exception ex)
            {
                OnFileSearchEvent(new FileSearchEventArgs(rootDirectory, dir, "", ex));
            }
        }

        public String[] GetFiles(String directory, bool subdirectories)
        {
            List<String> res = new List<string>();
            GetFiles(directory, subdirectories, res);

            return res.ToArray();
        }

        public event EventHandler<FileSearchEventArgs> FileSearchEvent;
        /// <summary>
        /// Copies the handler to a local before the null check so a concurrent unsubscribe cannot
        /// clear it between the check and the call. Any exception from a handler is swallowed so it
        /// cannot stop the search.
        /// </summary>
        protected virtual void OnFileSearchEvent(FileSearchEventArgs e)
        {
            try
            {
                EventHandler<FileSearchEventArgs> s = FileSearchEvent;
                if (s != null)
                    s(this, e);
            }
            catch
            {
            }
        }
    }

    /// <summary>
    /// Directory-found events carry an empty FilePath and no error; file events carry both paths;
    /// error events carry the failing directory and the exception.
    /// </summary>
    public class FileSearchEventArgs : EventArgs
    {
        String root;
        String folder;
        String file;
        Exception error;

        /// <summary>
        /// Internal, so only FileSearch creates these.
        /// </summary>
        internal FileSearchEventArgs(String root, String folder, String file, Exception ex)
        {
            this.file = file;
            this.folder = folder;
            error = ex;
            this.root = root;
        }

        public String RootDirectoryPath
        {
            get { return root; }
        }

        public String DirectoryPath
        {
            get { return folder; }
        }

        public String FilePath
        {
            get { return file; }
        }

        public Exception Error
        {
            get { return error; }
        }

        public bool IsError
        {
            get { return error != null; }
        }
    }
}
