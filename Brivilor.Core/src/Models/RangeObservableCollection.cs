using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Collections.Specialized;

namespace Brivilor.Core.Models;

/// <summary>
/// Provides a collection that supports range operations.
/// This class extends the functionality of <see cref="ObservableCollection{T}"/> to allow
/// suppression of collection change notifications during bulk operations.
/// </summary>
public class RangeObservableCollection<T> : ObservableCollection<T>
{
    /// <summary>
    /// Gets or sets a value indicating whether collection change notifications are suppressed.
    /// </summary>
    /// <value>
    /// <c>true</c> if collection change notifications are suppressed; otherwise, <c>false</c>.
    /// </value>
    public bool SuppressNotification { get; set; }

    /// <summary>
    /// Raises the <see cref="ObservableCollection{T}.CollectionChanged"/> event
    /// unless notifications are suppressed.
    /// </summary>
    /// <param name="e">Event arguments for the collection change.</param>
    protected override void OnCollectionChanged(NotifyCollectionChangedEventArgs e)
    {
        if (!SuppressNotification)
        {
            base.OnCollectionChanged(e);
        }
    }

    /// <summary>
    /// Adds a range of items to the collection without raising collection changed notifications for each item.
    /// </summary>
    /// <param name="list">The enumerable list of items to add.</param>
    public void AddRange(IEnumerable<T> list)
    {
        AppendOrReplace(list, true);
    }

    /// <summary>
    /// Sets the collection items to the specified range, clearing existing items.
    /// </summary>
    /// <param name="list">The enumerable list of items that replaces existing items.</param>
    public void SetItems(IEnumerable<T> list)
    {
        AppendOrReplace(list);
    }

    /// <summary>
    /// Raises a single Reset at the end instead of one event per item. If notifications were
    /// already suppressed, it stays silent and leaves the caller to raise the event.
    /// </summary>
    void AppendOrReplace(IEnumerable<T> list, bool append = false)
    {
        var prevState = SuppressNotification;
        SuppressNotification = true;
        if (!append)
            this.Clear();

        // A null list just clears the collection, or leaves it unchanged when appending.
        if (list != null)
        {
            foreach (var item in list)
                this.Add(item);
        }
        // The previous flag is restored so that nested bulk operations keep their suppression.
        SuppressNotification = prevState;
        if (!prevState)
        {
            RaiseCollectionChanged();
        }
    }

    /// <summary>
    /// Forces a reset notification, treating any changes as if the entire collection
    /// has changed. This can be used after performing multiple changes while notifications
    /// are suppressed.
    /// </summary>
    public void RaiseCollectionChanged()
    {
        // Goes through the override, so nothing is raised while SuppressNotification is true.
        OnCollectionChanged(new NotifyCollectionChangedEventArgs(NotifyCollectionChangedAction.Reset));
    }
}
