// Stand-in for Android's main (UI) thread looper: one queue of work run on the caller's thread until idle.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading;

namespace Handset
{
    public sealed class Loop : SynchronizationContext
    {
        readonly Queue<(Action run, bool counts)> queue = new Queue<(Action, bool)>();
        int busy;
        public Thread Thread { get; private set; }
        public readonly List<Exception> Crashes = new List<Exception>();

        public override void Post(SendOrPostCallback d, object state) => Enqueue(() => d(state));
        public override void Send(SendOrPostCallback d, object state)
        {
            if (Thread.CurrentThread == Thread) { d(state); return; }
            using var done = new ManualResetEventSlim();
            Enqueue(() => { try { d(state); } finally { done.Set(); } });
            done.Wait();
        }
        public override SynchronizationContext CreateCopy() => this;
        public override void OperationStarted() => Interlocked.Increment(ref busy);
        public override void OperationCompleted() { Interlocked.Decrement(ref busy); lock (queue) Monitor.PulseAll(queue); }

        // Work that does not count (animation ticks, repeated timer ticks) runs but does not keep the phone busy.
        public void Enqueue(Action a, bool counts = true) { lock (queue) { queue.Enqueue((a, counts)); Monitor.PulseAll(queue); } }

        public void StartTimer(TimeSpan interval, Func<bool> tick)
        {
            bool first = interval <= TimeSpan.FromSeconds(2); Timer timer = null;
            if (first) Interlocked.Increment(ref busy);
            timer = new Timer(_ => Enqueue(() =>
            {
                if (first) { first = false; Interlocked.Decrement(ref busy); }
                if (timer != null && !tick()) { timer.Dispose(); timer = null; }
            }, first), null, interval, interval);
        }

        // Runs queued work on this thread until nothing is queued or running for `quiet`, or `timeout` passes.
        // Async void work (OperationStarted) and a timer's first tick count as running unless `waiting()` says the user is asked.
        public bool RunUntilIdle(Func<bool> done, Func<bool> waiting, TimeSpan timeout, TimeSpan quiet)
        {
            var old = Current; SetSynchronizationContext(this); Thread = Thread.CurrentThread;
            var end = DateTime.UtcNow + timeout; var last = DateTime.UtcNow;
            try
            {
                while (true)
                {
                    (Action run, bool counts) next = (null, false);
                    lock (queue)
                    {
                        if (queue.Count > 0) next = queue.Dequeue();
                        else if ((busy <= 0 && done() || waiting()) && DateTime.UtcNow - last >= quiet) return true;
                        else if (DateTime.UtcNow > end) return false;
                        else { Monitor.Wait(queue, 10); continue; }
                    }
                    try { next.run(); } catch (Exception e) { Crashes.Add(e); Console.WriteLine("[crash] " + string.Join("\n", e.ToString().Split('\n').Take(4))); }
                    if (next.counts) last = DateTime.UtcNow;
                }
            }
            finally { SetSynchronizationContext(old); }
        }
    }
}
