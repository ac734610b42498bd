using System;
using System.Collections.Generic;
using System.Threading;
using NETCommon.Shell;

namespace NETCommon.FS
{
    /// <summary>
    /// Thread safe file queue.
    /// </summary>
    public class FSFileQueue
    {
        delegate FSFile DequeueDelegate();
        delegate void EnqueueDelegate(FSFile file);

        private Queue<FSFile> queue = new Queue<FSFile>();

        private ReaderWriterLock readerWriterLock;
        private int readerTimeOut = 2000; // 2 seconds
        private int writerTimeOut = 1000; // 1 second

        private bool checkFileInQueue = true; // to chearch for file instoring if the file is already in queue.


        private void IfDebug(string message)
        {
        }

        //------------------------------------------------------
        private void EnqueueFunction(FSFile file)
        {
            try
            {
                readerWriterLock.AcquireWriterLock(writerTimeOut);
                try
                {
                    // regardless
                    if (!checkFileInQueue)
                    {
                        queue.Enqueue(file);
                        Tracer.Trace("file added: {0}", file.FilePath);
                    }
                    else if (!queue.Contains(file)) // only if not in queue
                    {
                        queue.Enqueue(file);
                        Tracer.Trace("file added: {0}", file.FilePath);
                    }
                        
                }
                finally
                {
                    readerWriterLock.ReleaseWriterLock();
                }
            }
            catch
            {
                Tracer.Trace("Failed to acquire writer lock. The file '{0}' was not added to the queue", file.FilePath);
            }

        }

        private FSFile DequeueFunction()
        {
            try
            {
                readerWriterLock.AcquireWriterLock(readerTimeOut);
                try
                {
                    if (queue.Count == 0)
                        return null;

                    FSFile file = queue.Dequeue();
                    FSFile firstFile = file;

                    int triesLeft = 100;


                    while (!file.IsWritable())
                    {
                        IfDebug("dequeueing: " + file.FilePath);

                        queue.Enqueue(file);
                        file = queue.Dequeue();

                        if (file.Equals(firstFile))
                        {
                            break;
                        }

                        // only retries 100 times
                        --triesLeft;
                        if (triesLeft == 0)
                            break;

                        // Enqueues may go on while this waits.
                        LockCookie cookie = readerWriterLock.ReleaseLock();
                        Thread.Sleep(300);
                        readerWriterLock.RestoreLock(ref cookie);
                    }

                    // A file still in use goes back to the queue for a later try; a missing one is dropped.
                    if (!file.IsWritable())
                    {
                        if (FileName.SafeFileExists(file.FilePath))
                            queue.Enqueue(file);
                        return null;
                    }

                    return file;
                }
                finally
                {
                    readerWriterLock.ReleaseWriterLock();
                }
            }
            catch
            {
                Tracer.Trace("Failed to acquire the writer lock.");
                return null;
            }
        }

        /// <summary>
        /// Creates a new instance of the queue.
        /// </summary>
        public FSFileQueue()
        {
            readerWriterLock = new ReaderWriterLock();
        }

        /// <summary>
        /// Enqueues a file - threadsafe.
        /// </summary>
        /// <param name="file"></param>
        /// <param name="async">False to execute synchronously</param>
        public void Enqueue(FSFile file, bool async)
        {
            EnqueueDelegate eq = new EnqueueDelegate(EnqueueFunction);
            IAsyncResult ar = eq.BeginInvoke(file, null, null);

            if (!async)
            {
                while (!ar.IsCompleted)
                {
                    System.Threading.Thread.Sleep(0);
                }
            }
        }

        /// <summary>
        /// Enqueues a file - threadsafe.
        /// </summary>
        /// <param name="file"></param>
        public void Enqueue(FSFile file)
        {
            Enqueue(file, true);
        }

        /// <summary>
        /// Gets the number of items in this queue.
        /// </summary>
        public int Count
        {
            get { 
                try {
                    return queue.Count;
                }
                catch {
                    return 0;
                }
            }
        }

        /// <summary>
        /// Gets the number of items in the queue by locking it.
        /// </summary>
        public int SafeCount
        {
            get
            {
                try
                {
                    this.readerWriterLock.AcquireReaderLock(this.readerTimeOut);
                    try
                    {
                        return this.queue.Count;
                    }
                    finally
                    {
                        this.readerWriterLock.ReleaseReaderLock();
                    }
                }
                catch
                {
                    return 0;
                }
            }
        }


        /// <summary>
        /// Dequeues a single item - threadsafe.
        /// </summary>
        public FSFile Dequeue()
        {
            DequeueDelegate dq = new DequeueDelegate(DequeueFunction);
            IAsyncResult ar = dq.BeginInvoke(null, null);

            while (!ar.IsCompleted)
            {
                System.Threading.Thread.Sleep(0);
            }

            return dq.EndInvoke(ar);
        }

        /// <summary>
        /// Gets or sets whether to check if the file being queued is in queue.
        /// </summary>
        public bool CheckFileInQueue
        {
            get { return checkFileInQueue; }
            set { checkFileInQueue = value; }
        }
    }
}
