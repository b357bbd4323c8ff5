using Brivilor.Common.Models.Brivilor;
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Core.Bindable;
using Brivilor.Core.Helpers;
using Brivilor.Core.Models;

namespace Brivilor.Common.ViewModels;

/// <summary>
/// The user's notifications, a page at a time (newest first, as the server sends them), each with
/// the structure it concerns; marking them read or unread refreshes the unread count.
/// </summary>
public class NotificationsViewModel : BaseViewModel
{
    private readonly IRefitNotificationService _notificationService;
    private readonly IRefitEntiteService _entiteService;
    private int _currentPage;
    private bool _isLoading;

    public NotificationsViewModel(IRefitNotificationService notificationService, IRefitEntiteService entiteService, NotificationsCountViewModel countViewModel)
    {
        _notificationService = notificationService;
        _entiteService = entiteService;
        CountViewModel = countViewModel;
    }

    public NotificationsCountViewModel CountViewModel { get; }

    public RangeObservableCollection<EntiteNotification> Items { get; } = new RangeObservableCollection<EntiteNotification>();

    public bool IsLoading
    {
        get => _isLoading;
        set => SetProperty(ref _isLoading, value);
    }

    /// <summary>
    /// Set when the last load failed.
    /// </summary>
    public bool ShouldReload { get; private set; }

    /// <summary>
    /// Notifications per page of the server's list.
    /// </summary>
    public int PageSize { get; } = 20;

    /// <summary>
    /// A full last page means there may be another one.
    /// </summary>
    public bool HasNextPage { get; private set; }

    /// <summary>
    /// Loads the first page again, and the unread count.
    /// </summary>
    public async Task Initialize()
    {
        await CountViewModel.LoadCount();
        await LoadPage(1);
    }

    public Task LoadNextPage()
    {
        return LoadPage(_currentPage + 1);
    }

    private async Task LoadPage(int page)
    {
        if (IsLoading) return;
        IsLoading = true;
        try
        {
            var response = await _notificationService.GetNotification(page);
            ShouldReload = !response.IsSuccessStatusCode;
            var notifications = response.Content?.ToList() ?? new List<Notification>();

            // The structures are read in one request for the whole page.
            var entites = new List<Entite>();
            var ids = notifications.Select(n => n.Entity).Distinct().ToList();
            if (ids.Count > 0)
                entites = (await _entiteService.GetListEntite(ids)).Content ?? entites;

            var items = notifications.Select(n => new EntiteNotification
            {
                Notification = n,
                Entite = entites.FirstOrDefault(e => e.Id == n.Entity)
            }).ToList();

            _currentPage = page;
            HasNextPage = response.IsSuccessStatusCode && notifications.Count >= PageSize;
            // IsLoading is cleared before the items change, so listeners of the list see the end
            // of the load.
            IsLoading = false;
            if (page == 1)
                Items.SetItems(items);
            else
                Items.AddRange(items);
        }
        catch (Exception ex)
        {
            ShouldReload = true;
            App.Current.LogError(ex);
        }
        finally
        {
            IsLoading = false;
        }
    }

    public async Task<bool> MarkRead(Guid id)
    {
        return await Mark(await _notificationService.MarkAsRead(id), Items.Where(i => i.Notification.Id == id), DateTime.Now);
    }

    public async Task<bool> MarkUnRead(Guid id)
    {
        return await Mark(await _notificationService.MarkAsUnRead(id), Items.Where(i => i.Notification.Id == id), null);
    }

    public async Task<bool> MarkAllRead()
    {
        return await Mark(await _notificationService.MarkAllAsRead(), Items.Where(i => i.Notification.ReadDate == null), DateTime.Now);
    }

    private async Task<bool> Mark(Refit.ApiResponse<object> response, IEnumerable<EntiteNotification> items, DateTime? readDate)
    {
        if (response?.IsSuccessStatusCode != true)
            return false;

        foreach (var item in items.ToList())
            item.Notification.ReadDate = readDate;
        await CountViewModel.LoadCount();
        return true;
    }
}
