/*
 * Pairs an autocomplete result with its kind; the generic form also carries the source object.
 */
using Brivilor.Common.Models;

namespace Brivilor.Common.ViewModels.Components;

public class LocationResult
{
    public LocationResultType ResultType { get; set; }
    public AutoCompleteResult Result { get; set; }
}

public class LocationResult<T> : LocationResult
{
    public T DataItem { get; set; }
}
