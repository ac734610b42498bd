/*
 * Wraps a BackgroundWorker so a subclass supplies only the work in AsyncOperation, which runs on
 * the worker thread. ReportProgress from that work becomes an AsyncProgressChanged event. The end
 * of the work becomes AsyncOperationFinished with the start data and any exception. Both events
 * are raised through the worker's captured context. Cancel asks the worker to stop, which the
 * subclass must notice through IsCancellationPending, and it can block until the work returns.
 * SimpleAsyncTask runs a plain delegate and adds its own end event for WaitForEnd.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace NETCommon
{
    public abstract class AsyncTask
    {
        BackgroundWorker worker;
        /// <summary>
        /// Start resets this event and it is set when AsyncOperation returns or throws;
        /// Cancel(true) waits on it.
        /// </summary>
        AutoResetEvent endEvent = new AutoResetEvent(false);

        protected abstract void AsyncOperation(object data);

        /// <summary>
        /// A new worker is created for each start, so an idle task can be started again; starting
        /// while busy throws.
        /// </summary>
        public virtual void Start(object data)
        {
            
            if (IsBusy)
                throw new InvalidOperationException();
            worker = new BackgroundWorker();
            worker.WorkerReportsProgress = true;
            worker.WorkerSupportsCancellation = true;
            worker.DoWork += new DoWorkEventHandler(delegate(object sender, DoWorkEventArgs e)
            {
                try
                {
                    AsyncOperation(e.Argument);
                }
                finally
                {
                    // It is set even when the work throws, so a waiting Cancel(true) is released.
                    endEvent.Set();
                }
            });
            worker.ProgressChanged += new ProgressChangedEventHandler(delegate(object sender, ProgressChangedEventArgs e)
            {
                OnAsyncProgressChanged(new AsyncProgressEventArgs(
                    e.ProgressPercentage, e.UserState));
            });
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                    delegate(object sender, RunWorkerCompletedEventArgs e)
                    {
                        // Raised before the worker is released, with the data that was given to
                        // Start.
                        OnAsyncOperationFinished(new AsyncOperationFinishedEventArgs(
                            data, e.Error));
                        try
                        {
                            ((BackgroundWorker)sender).Dispose();
                        }
                        catch
                        {

                        }
                        // A handler may have started the task again; that new worker stays.
                        if (worker == sender)
                            worker = null;
                    });
            endEvent.Reset();
            worker.RunWorkerAsync(data);
        }

        public bool IsBusy
        {
            get { return worker != null && worker.IsBusy; }
        }

        public bool IsCancellationPending
        {
            get { return worker != null && worker.CancellationPending; }
        }

        /// <summary>
        /// Returns false when there is no worker, meaning never started or already finished.
        /// Otherwise it returns true, or with wait the result of blocking until the work returns.
        /// Cancellation is only a request that the work must poll.
        /// </summary>
        public bool Cancel(bool wait)
        {
            if (worker != null)
            {
                if (worker.IsBusy)
                {
                    worker.CancelAsync();
                    if (wait)
                        return endEvent.WaitOne();
                }
                return true;
            }
            return false;
        }

        public bool Cancel()
        {
            return Cancel(false);
        }

        public event EventHandler<AsyncProgressEventArgs> AsyncProgressChanged;

        protected virtual void OnAsyncProgressChanged(AsyncProgressEventArgs e)
        {
            try
            {
                EventHandler<AsyncProgressEventArgs> handler = AsyncProgressChanged;
                if (handler != null)
                    handler(this, e);
            }
            catch { }
        }

        public event EventHandler<AsyncOperationFinishedEventArgs> AsyncOperationFinished;

        protected virtual void OnAsyncOperationFinished(AsyncOperationFinishedEventArgs e)
        {
            try
            {
                EventHandler<AsyncOperationFinishedEventArgs> handler = AsyncOperationFinished;
                if (handler != null)
                    handler(this, e);
            }
            catch { }
        }

        /// <summary>
        /// Does nothing once the worker is released; the percent is passed on as given.
        /// </summary>
        protected void ReportProgress(int percent, object data)
        {
            if (worker != null)
                worker.ReportProgress(percent, data);
        }

        protected void ReportProgress(int percent)
        {
            ReportProgress(percent, null);
        }

        protected void ReportProgress()
        {
            ReportProgress(0);
        }
    }

    public class AsyncProgressEventArgs : EventArgs
    {
        int percentage = 0;
        object data = null;

        internal AsyncProgressEventArgs(int percentageComplete, object data)
        {
            percentage = percentageComplete;
            this.data = data;
        }

        public int PercentComplete
        {
            get { return percentage; }
        }

        public object Data
        {
            get { return data; }
        }
    }

    public class AsyncOperationFinishedEventArgs : EventArgs
    {
        object data = null;
        Exception ex = null;

        internal AsyncOperationFinishedEventArgs(object data)
        {
            this.data = data;
        }

        internal AsyncOperationFinishedEventArgs(object data, Exception ex)
            : this(data)
        {
            this.ex = ex;
        }

        public object Data
        {
            get { return data; }
        }

        public Exception Error
        {
            get { return ex; }
        }
    }

    public class SimpleAsyncTask : AsyncTask
    {
        SimpleAsyncTaskDelegate asyncFunction;
        /// <summary>
        /// This is a separate event from the base class's private one, and it is the one WaitForEnd
        /// waits on.
        /// </summary>
        AutoResetEvent endEvent = new AutoResetEvent(false);

        public SimpleAsyncTask(SimpleAsyncTaskDelegate function)
        {
            asyncFunction = function;
        }

        protected override void AsyncOperation(object data)
        {
            try
            {
                asyncFunction(data);
            }
            finally
            {
                // Set on the worker thread, so a wait on the UI thread does not need that thread.
                endEvent.Set();
            }
        }

        /// <summary>
        /// Resets before starting so that a wait sees only the end of this run.
        /// </summary>
        public override void Start(object data)
        {
            endEvent.Reset();
            base.Start(data);
        }

        /// <summary>
        /// Timeout.Infinite waits without limit; any other value is milliseconds and gives false on
        /// timeout.
        /// </summary>
        public bool WaitForEnd(int timeOut)
        {
            if (timeOut == Timeout.Infinite)
                return endEvent.WaitOne();
            else
                return endEvent.WaitOne(timeOut, true);
        }

        public bool WaitForEnd()
        {
            return WaitForEnd(Timeout.Infinite);
        }

        /// <summary>
        /// Creates and starts a task in one call, and returns it so it can be waited on or
        /// cancelled.
        /// </summary>
        public static SimpleAsyncTask Start(SimpleAsyncTaskDelegate function, object data)
        {
            SimpleAsyncTask task = new SimpleAsyncTask(function);
            task.Start(data);
            return task;
        }

        public static SimpleAsyncTask Start(SimpleAsyncTaskDelegate function)
        {
            return Start(function, null);
        }
    }
}
