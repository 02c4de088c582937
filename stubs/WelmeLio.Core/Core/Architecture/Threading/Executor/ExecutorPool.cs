// Replacement for the framework's task executor pool (WelmeLio.Core.Architecture.Threading); called members only.
using System;
using System.Threading;

namespace WelmeLio.Core.Architecture.Threading.Executor
{
    /// <summary>The workers of a ThreadQueue: how many tasks may run at once, and how many do.</summary>
    public class ExecutorPool<TTask> : ITaskExecutor where TTask : class, ITask
    {
        private Int32 _usedThreads;

        public Int32 RequiredThreads { get; set; } = 1;

        public Int32 UsedThreads => Volatile.Read(ref _usedThreads);

        public Boolean HasFreeThread => UsedThreads < Math.Max(1, RequiredThreads);

        internal void Acquire()
        {
            Interlocked.Increment(ref _usedThreads);
        }

        internal void Release()
        {
            Interlocked.Decrement(ref _usedThreads);
        }
    }
}
