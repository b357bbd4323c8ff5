/*
 * Pairs a detail entity with the controller given at construction and a loading flag. Only
 * IsLoading goes through SetProperty; the other properties are plain auto-properties.
 */
using Brivilor.Core.Bindable;
using Brivilor.Common.Models.Brivilor;

namespace Brivilor.Common.ViewModels.Detail
{
    public class DetailResult : BaseViewModel
    {
        private bool _isLoading;

        public IDetailResultController Controller { get; private set; }

        public bool IsLoading
        {
            get => _isLoading;
            set => SetProperty(ref _isLoading, value);
        }

        public Entite entite { get; set; }

        public DetailResult(IDetailResultController controller)
        {
            Controller = controller;
        }
    }
}
