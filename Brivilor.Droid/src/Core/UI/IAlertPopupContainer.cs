/*
 * A view exposes its alert panel container, and a popup container names the alert container it
 * targets.
 */
using Android.Graphics;
using Android.Views;

namespace Brivilor.Droid.Core.UI
{
    public interface IAlertContainer
    {
        View AlertPanelContainer { get; }
    }

    public interface IAlertPopupContainer
    {
        IAlertContainer PopupTargetView { get; }
    }
}
