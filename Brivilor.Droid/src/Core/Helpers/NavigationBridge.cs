/*
 * Holds one pending navigation callback; OnNavigated fires it once with the result and then clears
 * it.
 */
using System;

namespace Brivilor.Droid.Core.Helpers;

public static class NavigationBridge
{
    public static Action<object> FinishedNavigating { private get; set; }

    public static void OnNavigated(object obj)
    {
        FinishedNavigating?.Invoke(obj);
        FinishedNavigating = null;
    }
}
