/*
 * Keeps the signed-in user's unread notification count. The count is stored in preferences under a
 * key that includes the user id, so it is available as soon as the view model is built. LoadCount
 * refreshes it from the server, and a change raises UnreadNotificationsCountChanged and saves the
 * new value.
 */
using Brivilor.Common.Services.GlobalApi;
using Brivilor.Core;
using Brivilor.Core.Bindable;

namespace Brivilor.Common.ViewModels;

public class NotificationsCountViewModel : BaseViewModel
{
    private IRefitNotificationService _notificationService;

    private int _unreadCount;

    public int UnreadNotificationsCount
    {
        get => _unreadCount;
        set => SetProperty(ref _unreadCount, value, onChanged: OnUnreadNotificationsCountChanged);
    }

    public NotificationsCountViewModel(IRefitNotificationService notificationService)
    {
        _notificationService = notificationService;
        // With no user, the id is interpolated as empty, so that count is stored separately from
        // each user's count. The default is 0.
        _unreadCount = App.Current.PreferencesManager.GetValue($"NotifCount_{App.Current.User?.Id}", 0);
    }

    public async Task LoadCount()
    {
        try
        {
            if (App.Current.User == null)
            {
                UnreadNotificationsCount = 0;
                return;
            }

            var response = await _notificationService.GetNotifCount();
            // A failed status keeps the previous count. A null body counts as zero.
            if (response?.IsSuccessStatusCode == true)
            {
                UnreadNotificationsCount = response?.Content ?? 0;
            }
        }
        catch (Exception ex)
        {
            App.Current.LogError(ex);
        }
    }

    public event EventHandler UnreadNotificationsCountChanged;

    protected virtual void OnUnreadNotificationsCountChanged()
    {
        UnreadNotificationsCountChanged?.Invoke(this, EventArgs.Empty);
        App.Current.PreferencesManager.SetValue($"NotifCount_{App.Current.User?.Id}", UnreadNotificationsCount);
    }
}
