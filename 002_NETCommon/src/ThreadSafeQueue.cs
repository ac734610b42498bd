/*
 * A FIFO queue of reference types, guarded by Monitor on the inner Queue, where each lock attempt
 * gives up after about two seconds. Enqueue either runs on the calling thread or is handed to a
 * thread-pool worker through the delegate's BeginInvoke. Dequeue always runs on a worker and spins
 * until that worker finishes. If the lock cannot be taken, the enqueue drops the item without
 * notice and the dequeue returns null, the same value it returns for an empty queue.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace NETCommon
{
    /// <summary>
    /// ThreadSafeQueue
    /// </summary>
    public class ThreadSafeQueue<T> where T : class
    {
        /// <summary>
        /// The queue object is also the target of every Monitor call.
        /// </summary>
        private Queue<T> queue = new Queue<T>();
        /// <summary>
        /// In milliseconds; AcquireLock turns this into 200 tries of up to 10 ms each.
        /// </summary>
        private int timeout = 2000;

        /// <summary>
        /// ThreadSafeQueue
        /// </summary>
        public ThreadSafeQueue()
        {
        }

        private void EnqueueFunction(T t)
        {
            // If the lock is not obtained, the item is dropped and the caller gets no signal.
            if (AcquireLock())
            {
                try
                {
                    queue.Enqueue(t);
                }
                finally
                {
                    ReleaseLock();
                }
            }
        }
        private delegate void EnqueueDelegate(T t);
        /// <summary>
        /// Enqueue
        /// </summary>
        public void Enqueue(T t, bool async)
        {
            EnqueueDelegate ed = new EnqueueDelegate(EnqueueFunction);
            // BeginInvoke returns at once and EndInvoke is never called for it, so several async
            // enqueues may land in a different order than they were issued.
            if (async)
                ed.BeginInvoke(t, null, null);
            else
                ed.Invoke(t);
        }

        private T DequeueFunction()
        {
            if (AcquireLock())
            {
                try
                {
                    // An empty queue yields null, which is why T is limited to classes.
                    if (queue.Count > 0)
                        return queue.Dequeue();
                    else
                        return null;
                }
                finally
                {
                    ReleaseLock();
                }
            }
            else
                return null;
        }
        private delegate T DequeueDelegate();
        /// <summary>
        /// Dequeue
        /// </summary>
        public T Dequeue()
        {
            DequeueDelegate ed = new DequeueDelegate(DequeueFunction);
            IAsyncResult iar = ed.BeginInvoke(null, null);

            // Yields with Sleep(0) until the worker is done; EndInvoke then returns the dequeued
            // item or null.
            while (iar.IsCompleted == false)
            {
                Thread.Sleep(0);
            }
            return ed.EndInvoke(iar);
        }

        /// <summary>
        /// Find
        /// </summary>
        public T Find(Predicate<T> pred)
        {
            // Returns the first match in dequeue order, or null if nothing matches or the lock
            // cannot be taken.
            if (!AcquireLock())
                return null;
            try
            {
                foreach (T t in queue)
                {
                    if (pred(t))
                        return t;
                }
            }
            finally
            {
                ReleaseLock();
            }
            return null;
        }

        private bool AcquireLock()
        {
            try
            {
                // 2000 / 10 = 200 attempts, each waiting up to 10 ms, so roughly two seconds plus
                // the yields between tries.
                int max = timeout / 10;
                while (max-- > 0)
                {
                    if (Monitor.TryEnter(queue, 10))
                        return true;
                    Thread.Sleep(0);
                }
                return false;
            }
            catch
            {
                return false;
            }
        }

        private void ReleaseLock()
        {
            try
            {
                // Errors from Exit are swallowed, so releasing never throws.
                Monitor.Exit(queue);
            }
            catch
            {
            }
        }
    }
} // namespace NETCommon
