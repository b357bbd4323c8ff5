/*
 * Contract for a host swapping fragments in one layout container, tracking the current one and
 * notified on change.
 */
using AndroidX.Fragment.App;

using System.Collections.Generic;

namespace Brivilor.Droid.Core.UI
{
    public interface IFragmentContainer
    {
        int ResourceIdFragmentContainer { get; }

        Fragment CurrentFragment { get; set; }

        IList<Fragment> Fragments { get; }

        void OnFragmentChanged();
    }
}
