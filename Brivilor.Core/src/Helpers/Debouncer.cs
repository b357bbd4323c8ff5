/*
 * Runs an action at most once per interval and keeps only the latest call. A call made after a
 * quiet interval runs at once. An earlier call waits out the rest of the interval and runs only if
 * no later call has bumped the shared counter. The counter and the last-run time are shared under
 * a reader-writer lock.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Maui.Dispatching;

namespace Brivilor.Core.Helpers;

public class Debouncer
{
    ReaderWriterLockSlim _lock = new();

    DateTime _lastExecute = DateTime.UtcNow;
    int _debounceIndex = 0;

    void Reset()
    {
        _lock.EnterWriteLock();
        _debounceIndex = 0;
        _lastExecute = DateTime.UtcNow;
        _lock.ExitWriteLock();
    }

    public void Debounce(Action? action, int interval)
    {
        if (interval == 0)
        {
            action?.Invoke();
            return;
        }

        _lock.EnterWriteLock();
        var targetIndex = ++_debounceIndex;
        var targetLastExecute = _lastExecute;
        _lock.ExitWriteLock();

        //                             max to prevent outdated data --------------------------------------------
        var delta = interval - (int)(Math.Min((DateTime.UtcNow - targetLastExecute).TotalMilliseconds, interval));
        // Example: with an interval of 300 and a last run 100 ms ago, delta is 200. With a last
        // run 500 ms ago the elapsed time is capped at 300, delta is 0, and the action runs now.
        if (delta <= 0)
        {
            Reset();
            Debounce(action, 0);
            return;
        }

        TaskHelper.RunInBackground(async () =>
        {
            // wait if can't be executed immediately
            await Task.Delay(delta);

            _lock.EnterReadLock();
            var lastIndex = _debounceIndex;
            _lock.ExitReadLock();

            // A later call has raised the counter, so only the newest pending call gets through.
            if (lastIndex == targetIndex)
            {
                Reset();
                Debounce(action, 0);
            }
        });
    }
}
