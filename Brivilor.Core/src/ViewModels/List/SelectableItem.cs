/*
 * Bindable selection flag for list items: IsSelected is set through SetProperty, and the generic
 * subclass also carries the wrapped model object.
 */
using System;
using Brivilor.Core.Bindable;

namespace Brivilor.Core.ViewModels.List
{
    public class SelectableItem : BaseModel
    {
        private bool _IsSelected;

        public bool IsSelected
        {
            get { return _IsSelected; }
            set { SetProperty(ref _IsSelected, value); }
        }

        public Action OnIsSelectedChanged { get; set; }
    }

    public class SelectableItem<T> : SelectableItem
        where T : class
    {
        public T Model { get; set; }
    }
}
