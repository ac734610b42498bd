/*
 * Runs one delegate on a dedicated thread and reports Started, Status and Completed callbacks
 * through an AsyncOperation created on the constructing thread, so they run in that thread's
 * synchronization context. The worker posts Started, runs the delegate, then in its finally posts
 * Completed, clears its state and signals endEvent. Cancellation is cooperative: Cancel only sets
 * a flag the delegate must poll through CancellationPending, while Abort aborts the thread. An
 * instance runs once; after completion or Dispose, Run throws.
 */
using System;
using System.ComponentModel;
using System.Threading;

namespace NETCommon
{
    public class AsyncFunction : IDisposable
    {

        public delegate void AsyncFunctionDelegate(object data);
        AsyncOperation asyncOp;
        Thread th;

        AsyncFunctionDelegate fnStarted;
        AsyncFunctionDelegate fnStatus;
        AsyncFunctionDelegate fnCompleted;
        ManualResetEvent endEvent;

        /// <summary>
        /// Exceptions from the callback and from posting are swallowed; once completion has cleared
        /// asyncOp, posting fails inside the try, so late status posts are dropped.
        /// </summary>
        void Post(AsyncFunctionDelegate fn, object postData)
        {
            try
            {
                if (fn != null)
                {
                    asyncOp.Post(new SendOrPostCallback(delegate(object data)
                       {
                           try
                           {
                               fn(data);
                           }
                           catch { }
                       }),
                        postData);
                }
            }
            catch { }
        }

        /// <summary>
        /// Marks the instance completed before posting and clears asyncOp in the finally even on
        /// failure, so no later callback can be posted.
        /// </summary>
        void PostComplete(AsyncFunctionDelegate fn, object postData)
        {
            try
            {
                completed = true;

                if (fn != null)
                {
                    asyncOp.PostOperationCompleted(new SendOrPostCallback(delegate(object data)
                        {
                            try
                            {
                                fn(data);
                            }
                            catch { }
                        }),
                        postData);
                }
            }
            catch { }
            finally
            {
                asyncOp = null;
            }
        }

        bool completed = false;
        bool cancellationPending = false;

        public AsyncFunction(AsyncFunctionDelegate started,
            AsyncFunctionDelegate status,
            AsyncFunctionDelegate completed)
        {
            asyncOp = AsyncOperationManager.CreateOperation(this);

            this.fnCompleted = completed;
            this.fnStarted = started;
            this.fnStatus = status;
        }

        public AsyncFunction(AsyncFunctionDelegate status,
            AsyncFunctionDelegate completed)
            : this(null, status, completed)
        { }

        public AsyncFunction(AsyncFunctionDelegate completed)
            : this(null, completed)
        { }

        /// <summary>
        /// Ends the AsyncOperation without a callback if it never completed, then marks the
        /// instance completed so Run refuses to start it.
        /// </summary>
        public void Dispose()
        {
            try
            {
                if (asyncOp != null && !completed)
                    asyncOp.OperationCompleted();
            }
            catch { }
            finally
            {
                completed = true;
                asyncOp = null;
                th = null;
                if (endEvent != null)
                    endEvent.Close();
            }
        }

        /// <summary>
        /// Throws if a thread is running, no delegate is given or the instance already completed.
        /// data goes to fnAsync and also to the Started and Completed callbacks.
        /// </summary>
        public void Run(AsyncFunctionDelegate fnAsync, object data)
        {
            if (th != null)
                throw new InvalidOperationException("The async function is already in execution");
            if (fnAsync == null)
                throw new InvalidOperationException("The async function was not specified");
            if (completed)
                throw new InvalidOperationException("The operation was completed");
            // Made before the thread starts, so a Cancel right after Run can wait on it.
            try
            {
                endEvent = new ManualResetEvent(false);
            }
            catch { }
            th = new Thread(new ParameterizedThreadStart(delegate(object x)
                {
                    Post(fnStarted, x);
                    try
                    {
                        // Abort and interrupt exceptions end the run quietly here, and the finally
                        // still posts Completed.
                        fnAsync(x);
                    }
                    catch (ThreadAbortException) { }
                    catch (ThreadInterruptedException) { }
                    finally
                    {
                        PostComplete(fnCompleted, x);
                        // After th is cleared, Abort throws as for a finished run; endEvent is set
                        // last, after Completed is posted, to release Cancel(waitSec).
                        th = null;
                        cancellationPending = false;
                        asyncOp = null;
                        try
                        {
                            endEvent.Set();
                        }
                        catch { }
                    }
                }));
            th.Start(data);
        }

        public void Run(AsyncFunctionDelegate fnAsync)
        {
            Run(fnAsync, null);
        }

        public void RaiseStatus(object data)
        {
            Post(fnStatus, data);
        }

        /// <summary>
        /// Throws when no thread is running. The aborted thread still runs its finally, so
        /// Completed is posted.
        /// </summary>
        public void Abort()
        {
            if (th == null)
                throw new InvalidOperationException("The operation was not started or it was finished");
            try
            {
                th.Abort();
            }
            catch { }
        }

        public void Cancel()
        {
            if (CancellationPending)
                return;
            cancellationPending = true;
        }



        /// <summary>
        /// Sets the flag, then waits up to about waitSec seconds for the run to end by polling
        /// endEvent in 10 ms slices; waitSec 3 gives 300 slices. It returns at once if a cancel is
        /// already pending, if waitSec is 0 or if Run never created endEvent, and it gives no
        /// result, so a timeout looks the same as an end.
        /// </summary>
        public void Cancel(int waitSec)
        {
            if (CancellationPending)
                return;
            cancellationPending = true;
            if (waitSec != 0 && endEvent != null)
            {
                try
                {
                    int timeOut = waitSec * 100;
                    while (timeOut > 0 && !endEvent.WaitOne(10, true))
                    {
                        try
                        {
                            Thread.Sleep(0);
                        }
                        catch { }
                        timeOut--;
                    }
                }
                catch { }
            }
        }

        public bool CancellationPending
        {
            get { return cancellationPending; }
        }

        /// <summary>
        /// The callbacks are read only when posted, so they can be replaced before Run or during a
        /// run.
        /// </summary>
        public AsyncFunctionDelegate Started { get { return fnStarted; } set { fnStarted = value; } }
        public AsyncFunctionDelegate Completed { get { return fnCompleted; } set { fnCompleted = value; } }
        public AsyncFunctionDelegate Status { get { return fnStatus; } set { fnStatus = value; } }
    }
}
