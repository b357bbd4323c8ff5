/*
 * Extends the selectable list component with a text input. The input's text is bound to the view
 * model's Input property, and that binder is added to the base class's bindings. The ViewModel
 * property reinterprets the base view model as SelectableListOnInput<T>, so the constructor should
 * receive that type.
 */
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using Brivilor.Core.Models;
using Brivilor.Core.ViewModels.List;
using Brivilor.Droid.Core.Binders;

namespace Brivilor.Droid.Core.Activities.Components
{
    public abstract class SelectableListOnInput_Component<T> : SelectableList_Component<T>
        where T : class
    {
        /// <summary>
        /// The as-cast yields null when the component was built with a plain
        /// SelectableList&lt;T&gt;.
        /// </summary>
        protected new SelectableListOnInput<T> ViewModel { get { return base.ViewModel as Brivilor.Core.ViewModels.List.SelectableListOnInput<T>; } set { base.ViewModel = value; } }

        protected abstract int ResourceIdInput { get; }

        public EditText InputField { get; set; }
        
        protected SelectableListOnInput_Component(SelectableList<T> viewModel) : base(viewModel) {}

        public override void RetrieveViews(View rootView)
        {
            base.RetrieveViews(rootView);
            this.InputField = rootView.FindViewById<EditText>(this.ResourceIdInput);

            if (this.InputField == null)
            {
                // A wrong resource id fails loudly here, not later when the binder receives a null
                // field.
                throw new System.Exception($"Incorrect ResourceIdInput ({this.ResourceIdInput}) to retrieve Input EditText");
            }
        }

        /// <summary>
        /// This overload takes already-found views. It does no lookup and no null check, and it
        /// does not call the base RetrieveViews.
        /// </summary>
        public void RetrieveViews(EditText txbInput, ListView listView)
        {
            this.InputField = txbInput;
            this.ListView = listView;
        }

        public override IEnumerable<IAndroidFieldBinder> PrepareBindings()
        {
            var filterText = this.ViewModel.TextFieldBinder(this.InputField, vm => vm.Input);
            // The base call also attaches the adapter and click handler. Union merges its binders
            // with the input binder and drops duplicates.
            return base.PrepareBindings().Union(new IAndroidFieldBinder[]{ filterText });
        }
    }
}
