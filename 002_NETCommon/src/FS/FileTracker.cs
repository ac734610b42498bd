using System;
using System.Collections.Generic;
using System.Linq;
using System.IO;
using System.Threading;

namespace NETCommon.FS
{
    /// <summary>
    /// Specifies how the file system events will be tracked.
    /// </summary>
    public enum TrackingType
    {
        /// <summary>
        /// Tracking is based on monitoring the folder events using the FileSystemWatcher.
        /// </summary>
        FolderEvents,
        /// <summary>
        /// Tracking is based on monitoring the changes in files based on an internal timer.
        /// </summary>
        TimerBased
    }

    /// <summary>
    /// Tracks a single folder content.
    /// </summary>
    public class FSFolder
    {
        private FileSystemWatcher watcher;
        private AsyncFunction reader;


        private void ReaderCompleted(object data)
        {
            try
            {
                reader.Dispose();
            }
            catch
            {

            }

            reader = null;
        }

        private void ReadFiles(object data)
        {
            while (!reader.CancellationPending)
            {
                try
                {
                    // the queue is not assigned
                    if (Queue == null)
                    {
                        Thread.Sleep(100);
                        continue;
                    }

                    if (Queue.Count > 0)
                    {
                        Thread.Sleep(2000);
                        continue;
                    }

                    ReadAllFilesTask(null);
                    Thread.Sleep(2000);
                }
                catch
                {

                }
            }
        }

        private List<string> extensions = new List<string>();

        private string folderPath = "";
        private bool subfolders = false;
        private string filter = "";

        private FSFileQueue sharedQueue = null;


        private SimpleAsyncTask readTask = null;

        private int maxFilesToRead = 0;

        private object data = null;

        private TrackingType trackingType = TrackingType.FolderEvents;

        /// <summary>
        /// Creates a new instance of the type FSFolder.
        /// </summary>
        public FSFolder()
        {

        }

        /// <summary>
        /// Gets or sets the type of tracking.
        /// </summary>
        public TrackingType TrackingType
        {
            get { return trackingType; }
            set { trackingType = value; }
        }

        /// <summary>
        /// Gets or sets the complete folder path that about to be tracked.
        /// </summary>
        public string FolderPath
        {
            get { return folderPath; }
            set { folderPath = value; }
        }

        /// <summary>
        /// Gets or sets whether to track the subfolder events.
        /// </summary>
        public bool Subfolders
        {
            get { return subfolders; }
            set { subfolders = value; }
        }

        /// <summary>
        /// Gets or sets a file queue to share the files attained.
        /// </summary>
        public FSFileQueue Queue
        {
            get { return sharedQueue; }
            set { sharedQueue = value; }
        }

        /// <summary>
        /// The filter is a string token containing the desired filescomma or semi-comma separated.
        /// </summary>
        public string Filter
        {
            get { return filter; }
            set
            {
                filter = value;
                RebuildFilter();
            }
        }


        /// <summary>
        /// Associated object.
        /// </summary>
        public object Tag
        {
            get { return data; }
            set { data = value; }
        }

        //---------------------------------------------------------
        private bool IsExtMatch(string filePath)
        {
            string ext = Path.GetExtension(filePath).TrimStart(new char[] { '.' }).ToUpper();
            if (extensions.Count == 0)
                return true;

            return extensions.Contains(ext);
        }

        private void RebuildFilter()
        {
            string[] exts = filter.Split(new char[] { ',', ';' }, StringSplitOptions.RemoveEmptyEntries);
            extensions.Clear();
            foreach (string ext in exts)
            {
                extensions.Add(ext.Trim().ToUpper());
            }
        }

        private void ReadAllFilesTask(object data)
        {
            FileSearch fs = new FileSearch(this.filter);
            fs.RootDirectory = folderPath;
            fs.FileSearchEvent += new EventHandler<FileSearchEventArgs>(delegate(object sender, FileSearchEventArgs e)
            {
                if (!e.IsError)
                {
                    FSFile file = new FSFile();
                    file.RootFolderPath = this.folderPath;
                    file.FilePath = e.FilePath;
                    file.FolderPath = Path.GetDirectoryName(e.FilePath);

                    file.Tag = this.Tag;

                    if (this.Queue != null)
                    {
                        Queue.Enqueue(file);
                    }
                }
            });

            fs.MaxFilesToRead = maxFilesToRead;
            fs.GetFiles(folderPath, subfolders);
        }

        //---------------------------------------------
        // watcher impl
        //---------------------------------------------
        private void watcher_Changed(object sender, FileSystemEventArgs e)
        {
            WatcherProcessChanged(e);
        }

        private void watcher_Created(object sender, FileSystemEventArgs e)
        {
            WatcherProcessChanged(e);
        }

        //---------------------------------------------
        // Not important
        private void IfDebug(string message)
        {
        }

        //---------------------------------------------
        private void WatcherProcessChanged(FileSystemEventArgs e)
        {
            if (e.ChangeType == WatcherChangeTypes.Changed ||
                e.ChangeType == WatcherChangeTypes.Created)
            {
                try
                {
                    bool isFile = File.Exists(e.FullPath);
                    bool isMatch = IsExtMatch(e.FullPath);
                    if (isFile)
                    {
                        if (isMatch)
                        {
                            ProcessChanged(e.FullPath);
                        }
                    }
                }
                catch (Exception ex)
                {
                }
            }
        }

        //---------------------------------------------
        private void ProcessChanged(string fullPath)
        {
            // if the reading files task is active
            if (this.IsReadingFiles)
            {
                // and the queue is associated
                if (Queue != null)
                {
                    // and it is set to check if the files being ignored are in queue
                    if (!Queue.CheckFileInQueue)
                        return; // ignore these files
                }
            }

            // awoid confilcted files, hidden or temp files
            if (!CanAdd(fullPath))
                return;

            FSFile file = new FSFile();

            file.RootFolderPath = this.folderPath;
            file.FolderPath = Path.GetDirectoryName(fullPath);
            file.FilePath = fullPath;
            file.Tag = this.Tag;

            if (Queue != null)
            {
                Queue.Enqueue(file);
            }
        }

        // avoid conflicted files
        private bool CanAdd(string filePath)
        {
            try
            {
                FileInfo fi = new FileInfo(filePath);
                // is hidden
                if ((fi.Attributes & FileAttributes.Hidden) == FileAttributes.Hidden)
                {
                    return false;
                }
                // is hidden or temporary excel file
                if (fi.Name.StartsWith("~$"))
                    return false;

                return true;

            }
            catch
            {
                return false;
            }
        }

        //---------------------------------------------------------
        /// <summary>
        /// Starts tracking the FSFolder.FolderPath which is assumed to be initialized.
        /// </summary>
        public void StartTracking()
        {
            if (this.TrackingType == TrackingType.FolderEvents)
            {
                if (watcher != null) return;

                watcher = new FileSystemWatcher(folderPath);
                watcher.NotifyFilter = NotifyFilters.LastWrite | NotifyFilters.CreationTime;
                watcher.IncludeSubdirectories = subfolders;

                watcher.Created += new FileSystemEventHandler(watcher_Created);
                watcher.Changed += new FileSystemEventHandler(watcher_Changed);

                watcher.EnableRaisingEvents = true;
            }
            else if (this.TrackingType == TrackingType.TimerBased)
            {
                if (reader != null) 
                    return;

                reader = new AsyncFunction(new AsyncFunction.AsyncFunctionDelegate(this.ReaderCompleted));
                reader.Run(new AsyncFunction.AsyncFunctionDelegate(this.ReadFiles));
            }
        }

        /// <summary>
        /// Disables tracking.
        /// </summary>
        public void StopTracking()
        {
            if (this.TrackingType == TrackingType.FolderEvents)
            {
                if (watcher == null)
                    return;

                watcher.EnableRaisingEvents = false;
                watcher.Dispose();
                watcher = null;
            }
            else if (this.TrackingType == TrackingType.TimerBased)
            {
                if (reader == null)
                    return;

                try
                {
                    reader.Cancel();
                }
                catch
                {
                }
            }
        }

        //--------------------------------------------------------------------
        // read all files


        /// <summary>
        /// Reads all the files asynchronously.
        /// </summary>
        public void ReadAllFiles()
        {
            if (readTask != null)
                return;

            readTask = new SimpleAsyncTask(new SimpleAsyncTaskDelegate(ReadAllFilesTask));

            readTask.AsyncOperationFinished += delegate(object o, AsyncOperationFinishedEventArgs e)
            {
                readTask = null;
            };

            readTask.Start((object)null);
        }

        /// <summary>
        /// Gets whether the reading file is being processed.
        /// </summary>
        public bool IsReadingFiles
        {
            get { return readTask != null; }
        }

        /// <summary>
        /// Gets or sets the maximum files to read; 0 by default.
        /// </summary>
        public int MaxFilesToRead
        {
            get { return maxFilesToRead; }
            set { maxFilesToRead = value; }
        }

    }
}
