/*
 * Stand-in for Amib.Threading's SmartThreadPool (a thread-pool library that no package registry
 * serves). Only the members that Calculator calls: work items run in parallel on up to maxThreads
 * .NET threads; an exception in a work item ends that item alone, as in the library.
 */
using System;
using System.Collections.Generic;
using System.Threading;

namespace Amib.Threading
{
    public class SmartThreadPool
    {
        private readonly Queue<Action> _queue = new Queue<Action>();
        private readonly int _maxThreads;
        private int _threads;
        private int _pending;
        private bool _shutdown;

        public SmartThreadPool(int idleTimeout, int maxThreads)
        {
            _maxThreads = Math.Max(1, maxThreads);
        }

        public void QueueWorkItem<T1, T2, T3, T4>(Action<T1, T2, T3, T4> action, T1 arg1, T2 arg2, T3 arg3, T4 arg4)
        {
            lock (_queue)
            {
                if (_shutdown) throw new InvalidOperationException("The thread pool has been shut down.");
                _queue.Enqueue(() => action(arg1, arg2, arg3, arg4));
                _pending++;
                if (_threads < _maxThreads)
                {
                    _threads++;
                    new Thread(Work) { IsBackground = true }.Start();
                }
            }
        }

        private void Work()
        {
            while (true)
            {
                Action item;
                lock (_queue)
                {
                    if (_queue.Count == 0)
                    {
                        _threads--;
                        return;
                    }
                    item = _queue.Dequeue();
                }
                try { item(); }
                catch (Exception) { }
                lock (_queue)
                {
                    if (--_pending == 0) Monitor.PulseAll(_queue);
                }
            }
        }

        public void WaitForIdle()
        {
            lock (_queue)
            {
                while (_pending > 0) Monitor.Wait(_queue);
            }
        }

        public void Shutdown()
        {
            lock (_queue)
            {
                _shutdown = true;
                _queue.Clear();
                _pending = 0;
                Monitor.PulseAll(_queue);
            }
        }
    }
}
