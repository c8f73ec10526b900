// Stand-in for the framework's threading helpers: named background threads that one ThreadMaster can
// cancel together before the application ends.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace DalveTra.Core.Threading
{
    public class ThreadCreator
    {
        internal static readonly List<ThreadCreator> All = new();

        private readonly Thread thread;
        private readonly CancellationTokenSource cancellation = new();

        public ThreadCreator(ThreadStart start, string name)
        {
            thread = new Thread(start) { Name = name, IsBackground = true };
        }

        public CancellationToken CancellationToken => cancellation.Token;

        internal bool IsAlive => thread.IsAlive;

        public void Start()
        {
            lock (All) All.Add(this);
            thread.Start();
        }

        internal void Cancel() => cancellation.Cancel();
    }

    public class ThreadMaster
    {
        public ThreadMaster(string name)
        {
            Name = name;
        }

        public string Name { get; }

        public bool IsTerminationRequested { get; private set; }

        public void CancelAllThreads()
        {
            IsTerminationRequested = true;
            lock (ThreadCreator.All)
                foreach (ThreadCreator creator in ThreadCreator.All)
                    creator.Cancel();
        }

        /// <summary>
        /// Calls onTimeout once every started thread has ended, or when timeoutMs have passed.
        /// </summary>
        public void StartTerminateApplicationAfterTimeout(int timeoutMs, Action onTimeout)
        {
            new Thread(() =>
            {
                DateTime end = DateTime.Now.AddMilliseconds(timeoutMs);
                while (DateTime.Now < end)
                {
                    bool anyAlive;
                    lock (ThreadCreator.All) anyAlive = ThreadCreator.All.Any(t => t.IsAlive);
                    if (!anyAlive)
                        break;
                    Thread.Sleep(50);
                }
                onTimeout();
            }) { Name = Name + ", Termination", IsBackground = true }.Start();
        }
    }
}
