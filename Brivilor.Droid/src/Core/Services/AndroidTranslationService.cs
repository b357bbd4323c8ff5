/*
 * Looks up Android string resources by key and caches each key's resource id. When the lookup
 * fails, it falls back to the key wrapped in bars.
 */
using System;
using System.Collections.Generic;
using Android.Content;
using Android.Runtime;
using Microsoft.Extensions.Logging;
using Brivilor.Core;
using Brivilor.Core.Services;

namespace Brivilor.Droid.Core.Services
{
    public class AndroidTranslationService : ITranslationService
    {
        /// <summary>
        /// Keyed by the key alone, regardless of context. An id of 0 for a missing resource is
        /// cached too, so a miss is never looked up again.
        /// </summary>
        private Dictionary<string, int> _cache = new Dictionary<string, int>();

        public string Localize(string key, string language)
        {
            return Localize(key, language, default(Context));
        }


        public string Localize(string key, string language, Context context)
        {
            language ??= DroidApp.Current.Language;
            context ??= DroidApp.Current.MainContext;


            if (!_cache.TryGetValue(key, out var resourceId))
            {
                resourceId = context.Resources.GetIdentifier(key, "string", context.PackageName);
                _cache[key] = resourceId;
            }


            try
            {
                var title = context.GetString(resourceId);
                if (title != null)
                    return title;
            }
            catch (Exception e)
            {
                // A missing key, cached as id 0, lands here and falls through to the marked key
                // text.
                DroidApp.Current.LogError(e, null, LogLevel.Error);
            }

            return $"|| {key} ||";
        }
    }
    }
