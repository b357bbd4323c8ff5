#pragma warning disable 1591,SA1600,SA1402

namespace Brivilor.Droid {

    public class Resource : _Microsoft.Android.Resource.Designer.ResourceConstant
    {
    }
}

namespace Brivilor.Droid.Resources.layout {

    [Android.App.ActivityAttribute(Label = "itinary_activity")]
    public class itinary_activity : global::Android.App.Activity
    {

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }

    [global::Android.App.ActivityAttribute(Label = "SearchCriteriaLocation_EmptyRowAdapter")]
    public class SearchCriteriaLocation_EmptyRowAdapter : global::Android.App.Activity
    {

        protected override void OnCreate(global::Android.OS.Bundle savedInstanceState)
        {
            base.OnCreate(savedInstanceState);
        }
    }
}
#pragma warning restore 1591
