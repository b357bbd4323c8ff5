using Android.OS;

using Brivilor.Droid.Core.Activities;


namespace Brivilor.Droid.Adapters
{
}
