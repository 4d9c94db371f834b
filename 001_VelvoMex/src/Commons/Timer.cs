/*
 * Repeats a callback on a fixed interval through Device.StartTimer and ends the repetition by
 * cancelling a shared token source.
 */
using System;
using System.Threading;
using Xamarin.Forms;

namespace VelvoMex.Commons
{
    public class Timer
    {
        private readonly TimeSpan _timeSpan;
        private readonly Action _callback;

        private CancellationTokenSource _cancellationTokenSource;

        public Timer(TimeSpan timeSpan, Action callback)
        {
            _timeSpan = timeSpan;
            _callback = callback;
            _cancellationTokenSource = new CancellationTokenSource();
        }

        public void Start()
        {
            // Captured locally so this loop keeps checking its own source even after Stop replaces
            // the field.
            var cts = _cancellationTokenSource;

            Device.StartTimer(_timeSpan, () =>
            {
                if (cts.IsCancellationRequested)
                {
                    return false;
                }

                _callback.Invoke();
                return true;
            });
        }

        public void Stop()
        {
            // Swaps in a fresh source before cancelling the old one, so running loops end on their
            // next tick while a later Start gets an uncancelled source.
            Interlocked.Exchange(ref _cancellationTokenSource, new CancellationTokenSource()).Cancel();
        }
    }
}
