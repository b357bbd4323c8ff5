/*
 * Contract for a fragment showing one entity's detail, keyed by a Guid and loaded through
 * Initialize.
 */
using Brivilor.Common.ViewModels.Detail;

namespace Brivilor.Droid.Activities
{
    using System;
    using System.Threading.Tasks;

    public interface IDetailFragment
    {
        bool HasData { get; }

        Guid IdEntite { get; set; }

        EntitieViewModel EntitieViewModel { get; set; }

        Task Initialize(bool forceReload);
    }
}
