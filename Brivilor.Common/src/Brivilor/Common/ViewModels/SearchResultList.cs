using Brivilor.Common.Models;
using Brivilor.Core.Bindable;
using Brivilor.Core.Models;
using Brivilor.Core.ViewModels.List;

namespace Brivilor.Common.ViewModels;

/// <summary>
/// The results a search or favourites screen shows, with the controller that pages them.
/// </summary>
public class SearchResultList : BaseModel
{
    private bool _isLoading;
    private int? _itemsCount;
    private GpsPosition _referencePosition;

    public SearchResultList(IResultListController controller)
    {
        Controller = controller;
    }

    public IResultListController Controller { get; }

    public RangeObservableCollection<SelectableItem<SearchResult>> Items { get; } = new RangeObservableCollection<SelectableItem<SearchResult>>();

    public bool IsLoading
    {
        get => _isLoading;
        set => SetProperty(ref _isLoading, value);
    }

    /// <summary>
    /// Total number of results on the server; null before the first page.
    /// </summary>
    public int? ItemsCount
    {
        get => _itemsCount;
        set => SetProperty(ref _itemsCount, value);
    }

    /// <summary>
    /// The position distances are measured from.
    /// </summary>
    public GpsPosition ReferencePosition
    {
        get => _referencePosition;
        set => SetProperty(ref _referencePosition, value);
    }
}
