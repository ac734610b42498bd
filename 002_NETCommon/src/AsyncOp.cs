/*
 * Starts a delegate on a BackgroundWorker as soon as it is constructed, then calls an optional
 * finished callback with the same data and any exception the delegate threw. While the work runs,
 * Syncronize raises the Sync event through the worker's progress mechanism, so handlers run in the
 * context the worker captured when it started. After completion the worker is disposed and
 * released, so IsBusy and IsCancellationPending read false.
 */
using System;
using System.ComponentModel;

namespace NETCommon
{
    public class AsyncOp
    {
        BackgroundWorker worker;

        public AsyncOp(
            AsyncOpFunctionDelegate asyncFunction,
            object data, AsyncOpFinishedDelegate finished)
        {
            worker = new BackgroundWorker();
            worker.WorkerSupportsCancellation = true;
            worker.WorkerReportsProgress = true;
            worker.DoWork += new DoWorkEventHandler(
                delegate(object sender, DoWorkEventArgs e)
                {
                    asyncFunction(e.Argument);
                });
            // Disposal errors are swallowed; the finally still clears worker and calls finished,
            // whose own exceptions are swallowed too.
            worker.RunWorkerCompleted += new RunWorkerCompletedEventHandler(
                delegate(object sender, RunWorkerCompletedEventArgs e)
                {
                    BackgroundWorker w = sender as BackgroundWorker;
                    try
                    {
                        try
                        {
                            w.Dispose();
                        }
                        catch { }
                    }
                    finally
                    {
                        worker = null;
                        if (finished != null)
                        {
                            try
                            {
                                finished(data, e.Error);
                            }
                            catch { }
                        }
                    }
                });
            worker.ProgressChanged += new
                ProgressChangedEventHandler(delegate(object sender,
                                System.ComponentModel.ProgressChangedEventArgs e)
                               {
                                   try
                                   {
                                       EventHandler handler = Sync;
                                       if (handler != null)
                                           handler(this, new EventArgs());
                                   }
                                   catch { }
                               });
            // Work starts here, before the caller can attach to Sync.
            worker.RunWorkerAsync(data);
        }

        public AsyncOp(AsyncOpFunctionDelegate function, AsyncOpFinishedDelegate finished)
            : this(function, null, finished)
        { }

        public AsyncOp(AsyncOpFunctionDelegate function, object data)
            : this(function, data, null)
        { }

        public AsyncOp(AsyncOpFunctionDelegate function)
            : this(function, null)
        { }

        public bool IsBusy
        {
            get { return worker != null && worker.IsBusy; }
        }

        public bool IsCancellationPending
        {
            get { return worker != null && worker.CancellationPending; }
        }

        /// <summary>
        /// Does nothing once the work has finished; otherwise it queues one Sync event and returns
        /// without waiting for it.
        /// </summary>
        public void Syncronize()
        {
            if (worker != null)
                worker.ReportProgress(0);
        }

        public event EventHandler Sync;
    }
}
