/*
 * Starts async work on the thread pool and then either reports the outcome through callbacks or
 * blocks the caller until the work ends.
 */
using System;
using System.Threading.Tasks;

namespace Brivilor.Core.Helpers {
    public static class TaskHelper {
        /// <summary>
        /// Returns at once; the continuation runs on a pool thread after the task ends, and a
        /// cancelled or faulted task goes to onError with the task itself to inspect.
        /// </summary>
        public static void RunInBackground(Func<Task> getTask, Action onComplete = null, Action<Task> onError = null) {
            Task.Run(getTask).ContinueWith(r => {
                if (!r.IsCanceled && (r.IsCompleted && !r.IsFaulted) && r.Exception == null) {
                    onComplete?.Invoke();
                } else {
                    onError?.Invoke(r);
                }
            });
        }

        public static void RunInBackground<T>(Func<Task<T>> getTask, Action<T> onComplete = null, Action<Task<T>> onError = null) {
            Task.Run(getTask).ContinueWith(r => {
                if (!r.IsCanceled && (r.IsCompleted && !r.IsFaulted) && r.Exception == null) {
                    // Result is read only on this success path, so it never rethrows here.
                    onComplete?.Invoke(r.Result);
                } else {
                    onError?.Invoke(r);
                }
            });
        }

        /// <summary>
        /// Blocks the calling thread; a failure comes back wrapped in an AggregateException.
        /// </summary>
        public static void RunSync(Func<Task> getTask) {
            Task.Run(getTask).Wait();
        }

        public static T RunSync<T>(Func<Task<T>> getTask) {
            var task = Task.Run(getTask);
            task.ConfigureAwait(false);
            // Reading Result blocks until the task ends and rethrows a failure as an
            // AggregateException.
            return task.Result;
        }

    }
}
