using Brivilor.Core.Bindable;

namespace Brivilor.Common.ViewModels.Components;

/// <summary>
/// Search radius in km (20 by default, as the search request's) and the whole-country switch;
/// each change raises FilterChanged.
/// </summary>
public class SearchCriteriaDistanceViewModel : BaseViewModel
{
    private int _distance = 20;
    private bool _allCountry;

    public int Distance
    {
        get => _distance;
        set => SetProperty(ref _distance, value, onChanged: OnFilterChanged);
    }

    public bool AllCountry
    {
        get => _allCountry;
        set => SetProperty(ref _allCountry, value, onChanged: OnFilterChanged);
    }

    public event EventHandler FilterChanged;

    /// <summary>
    /// Nothing to load: the values start at their defaults.
    /// </summary>
    public Task Initialize()
    {
        return Task.CompletedTask;
    }

    protected virtual void OnFilterChanged()
    {
        FilterChanged?.Invoke(this, EventArgs.Empty);
    }
}
