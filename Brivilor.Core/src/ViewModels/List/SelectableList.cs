/*
 * Base for lists whose items are wrapped in SelectableItem<T>, so each can carry an IsSelected
 * flag. SetSource fills Items with fresh wrappers. SetSelectedItem moves the single selection: it
 * clears the old wrapper's flag, finds the matching wrapper through the subclass's ItemComparer,
 * then raises PropertyChanged and SelectedItemChanged. SelectableListOnInput adds a text Input
 * whose changes start the subclass's asynchronous update.
 */
using Brivilor.Core.Bindable;
using Brivilor.Core.Models;
using System;
using System.Collections.Generic;
using System.Linq;
using Microsoft.Extensions.Logging;
using System.Threading.Tasks;

namespace Brivilor.Core.ViewModels.List
{
    public abstract class SelectableList<T> : BaseModel where T : class
    {
        protected SelectableItem<T> SelectedItemViewModel;

        protected abstract bool ItemComparer(T item1, T item2);

        protected abstract void OnSelectedItem();

        public event EventHandler SelectedItemChanged;

        public T SelectedItem
        {
            get => SelectedItemViewModel == null ? default : SelectedItemViewModel.Model;
            set => SetSelectedItem(value);
        }

        public bool IgnoreSelectionChangeEvent { get; set; }

        public RangeObservableCollection<SelectableItem<T>> Items { get; } = new RangeObservableCollection<SelectableItem<T>>();

        protected void SetSelectedItem(T value)
        {
            try
            {
                // In generic code, == on T compares references, so the same instance exits early
                // while an equal but distinct instance still goes through the search.
                if (SelectedItem == value) return;

                if (SelectedItem != null)
                    SelectedItemViewModel.IsSelected = false; // unselect previous

                // A null value, or one that no wrapper matches, leaves nothing selected, but
                // change notifications are still raised.
                var item = value == null ? null : Items.FirstOrDefault(val => ItemComparer(val.Model, value));

                if (item == null)
                {
                    SelectedItemViewModel = null;
                    OnPropertyChanged(nameof(SelectedItem));
                    OnSelectedItemChanged();
                }
                else
                {
                    SelectedItemViewModel = item;
                    SelectedItemViewModel.IsSelected = true;
                    // The subclass hook runs before PropertyChanged and SelectedItemChanged fire.
                    OnSelectedItem();
                    OnPropertyChanged(nameof(SelectedItem));
                    OnSelectedItemChanged();
                }
            }
            catch (Exception ex)
            {
                // Errors are logged and swallowed, so a failure midway can leave the previous item
                // unselected while SelectedItemViewModel is unchanged.
                App.Current.LogError(ex);
            }
        }

        protected void UpdateItemsWith(IEnumerable<T> items)
        {
            SetSource(items);
        }

        protected void SetSource(IEnumerable<T> items)
        {
            // Replacing Items leaves SelectedItemViewModel untouched; a null source empties the
            // list.
            if (items != null)
            {
                Items.SetItems(items.Select(p =>
                    new SelectableItem<T>()
                    {
                        Model = p
                    }));
            }
            else
            {
                Items.Clear();
            }
        }

        protected void ClearSelection()
        {
            // Loops over a copy and raises neither PropertyChanged nor SelectedItemChanged.
            foreach (var item in Items.ToArray())
            {
                item.IsSelected = false;
            }
            SelectedItemViewModel = null;
        }

        protected virtual void OnSelectedItemChanged()
        {
            // The flag mutes only this event; PropertyChanged for SelectedItem is still raised.
            if (IgnoreSelectionChangeEvent) return;
            SelectedItemChanged?.Invoke(this, EventArgs.Empty);
        }
    }

    public abstract class SelectableListOnInput<T> : SelectableList<T> where T : class
    {
        protected string _Input;

        protected abstract Task OnUpdateInput();

        public string Input
        {
            get => _Input;
            set
            {
                if (SetProperty(ref _Input, value))
                {
                    // Runs only when SetProperty reports a change; the Task is not awaited, so the
                    // setter returns before the update completes.
                    OnUpdateInput();
                }
            }
        }
    }
}
