/*
 * Base class for a list component backed by a SelectableList view model. The constructor stores
 * the view model and creates the adapter through the subclass. RetrieveViews finds the ListView,
 * and PrepareBindings then attaches the adapter and the click handler. Tapping a row marks it
 * selected and writes that row's model into the view model's SelectedItem.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Android.Views;
using Android.Widget;
using Brivilor.Core.Bindable;
using Brivilor.Core.Models;
using Brivilor.Core.ViewModels.List;
using Brivilor.Droid.Core.Binders;

namespace Brivilor.Droid.Core.Activities.Components
{
    public abstract class SelectableList_Component<T> : BaseModel
        where T : class
    {
        protected SelectableList<T> ViewModel { get; set; }

        protected abstract int ResourceIdListView { get; }

        public ListView ListView { get; set; }

        public SelectableList_Component(SelectableList<T> viewModel)
        {
            this.ViewModel = viewModel;
            // CreateAdapter is virtual and runs here, before any derived constructor body. An
            // override must not rely on fields that a subclass constructor sets.
            this.Adapter = this.CreateAdapter();
        }

        protected abstract BaseAdapter<SelectableItem<T>> CreateAdapter();
        public BaseAdapter<SelectableItem<T>> Adapter { get; set; }

        public virtual void RetrieveViews(View rootView)
        {
            this.ListView = rootView.FindViewById<ListView>(this.ResourceIdListView);

            if (this.ListView == null)
            {
                throw new Exception($"Incorrect ResourceIdListView ({this.ResourceIdListView}) to retrieve Input ListView");
            }
        }

        protected void ListView_ItemClick(object sender, AdapterView.ItemClickEventArgs e)
        {
            e.View.Selected = true;
            // The tapped position indexes the adapter, so the adapter's order must match the rows
            // shown.
            var current = this.Adapter[e.Position];
            this.ViewModel.SelectedItem = current.Model;
        }

        public virtual IEnumerable<IAndroidFieldBinder> PrepareBindings()
        {
            // Needs ListView, so RetrieveViews must have run first.
            this.ListView.Adapter = Adapter;
            this.ListView.ItemClick += ListView_ItemClick;
            // The base list has no field binders, so it returns an empty sequence.
            return new IAndroidFieldBinder[0].AsEnumerable();
        }
    }
}
