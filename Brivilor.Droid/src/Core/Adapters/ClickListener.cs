/*
 * Wraps a .NET Action as an Android click listener; a null action makes clicks do nothing.
 */
using Android.Views;
using System;

namespace Brivilor.Droid.Core.Adapters
{
    public class ClickListener : Java.Lang.Object, View.IOnClickListener
    {
        Action _onClick;

        public ClickListener(Action onClick)
        {
            this._onClick = onClick;
        }

        public void OnClick(View v)
        {
            _onClick?.Invoke();
        }
    }
}
