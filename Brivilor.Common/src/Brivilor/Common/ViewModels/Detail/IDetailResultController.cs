/*
 * Contract for loading an entity's details in separate parts: the entity, its opening hours, news,
 * events, and news and events grouped together. Each part reports success as a bool.
 */
using Brivilor.Common.Models;
using Brivilor.Common.Models.Brivilor;
using System;
using System.Threading.Tasks;

namespace Brivilor.Common.ViewModels.Detail
{
    public interface IDetailResultController
    {
        public Task<bool> LoadEntite(Guid IdEntite);

        public Task<bool> LoadOpenHours(Guid IdEntite);

        public Task<bool> LoadNews(Guid IdEntite);

        public Task<bool> LoadEvent(Guid IdEntite);

        public Task<bool> LoadGroupNewsEvent(Guid IdEntite);

    }
}
