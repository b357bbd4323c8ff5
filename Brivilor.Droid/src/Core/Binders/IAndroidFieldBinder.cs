/*
 * Extends the UI binder contract with explicit steps to attach and detach an Android field.
 */
using Android.Widget;

using Brivilor.Core.UI.Binders;
using Brivilor.Droid.Core.UI;
using Brivilor.Droid.Core.UI.Controls;


namespace Brivilor.Droid.Core.Binders
{
    public interface IAndroidFieldBinder : IUIBinder
    {
        void AttachField();

        void DettachField();
    }
}
