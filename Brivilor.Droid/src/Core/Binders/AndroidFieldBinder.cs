/*
 * Android base class for field binders. It hands the model, the view and the property expression
 * unchanged to the shared FieldBinder base. AttachField and DettachField are empty virtual hooks
 * that subclasses override to wire and unwire the view.
 */
#nullable disable

using Android.Views;
using AndroidX.CardView.Widget;
using AndroidX.RecyclerView.Widget;
using Brivilor.Core.UI.Binders;
using Brivilor.Core.Validation;
using Brivilor.Droid.Core.UI.Helpers;
using System;
using System.Linq.Expressions;
using static Android.Resource;

namespace Brivilor.Droid.Core.Binders
{
    public abstract class AndroidFieldBinder<TModel, TProperty, TField> : FieldBinder<TModel, TProperty, TField>, IAndroidFieldBinder
        where TModel : IValidationContainer
        where TField : Android.Views.View
    {
        public AndroidFieldBinder(TModel model, TField field, Expression<Func<TModel, TProperty>> expression)
            : base(model, field, expression)
        {

        }

        public virtual void AttachField()
        {

        }

        public virtual void DettachField()
        {

        }
    }
}
