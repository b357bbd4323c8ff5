// Stand-in for Microsoft.Maui.ApplicationModel.MainThread and Microsoft.Maui.Dispatching.IDispatcher: work goes to the UI thread the Android stand-in plugs in.
using Microsoft.Maui.Dispatching;

namespace Microsoft.Maui.Dispatching
{
    /// <summary>A thread's work queue, as the UI thread's.</summary>
    public interface IDispatcher
    {
        bool IsDispatchRequired { get; }

        bool Dispatch(Action action);
    }
}

namespace Microsoft.Maui.ApplicationModel
{
    public static class MainThread
    {
        static IDispatcher? _dispatcher;

        /// <summary>
        /// Hook for the Android stand-in: the UI thread's dispatcher. Until one is set every thread
        /// counts as the main thread and work runs inline.
        /// </summary>
        internal static void SetDispatcher(IDispatcher? dispatcher) => _dispatcher = dispatcher;

        public static bool IsMainThread => _dispatcher == null || !_dispatcher.IsDispatchRequired;

        public static void BeginInvokeOnMainThread(Action action)
        {
            if (IsMainThread) action();
            else _dispatcher!.Dispatch(action);
        }
    }
}
