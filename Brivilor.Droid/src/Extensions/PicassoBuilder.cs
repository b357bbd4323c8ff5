/*
 * Configures Picasso to fetch images through the app's IMediaService instead of its own HTTP
 * stack. A custom request handler can also serve bytes from a caller-supplied dictionary, and an
 * optional listener forwards load failures to a callback. With() builds a new Picasso instance on
 * each call.
 */
using Android.Content;
using Android.Graphics;
using Android.Net;
using Android.Runtime;
using Android.Widget;
using AndroidX.Core.Graphics;
using Java.Lang;
using Brivilor.Droid.Adapters;
using Brivilor.Droid.Core;
using Brivilor.Droid.Core.UI.Controls;
using Microsoft.Extensions.DependencyInjection;
using Square.Picasso;
using System;
using System.Collections.Generic;
using System.Net.Http;
using Exception = System.Exception;
using Brivilor.Common.Services.Medias;
using Picasso = Square.Picasso.Picasso;

namespace Brivilor.Droid.Extensions
{
    public static class PicassoBuilder
    {
        /// <summary>
        /// cacheOnlyFailedRequests is passed to the handler. With its default of true, successful
        /// downloads are not written into the dictionary.
        /// </summary>
        public static Picasso With(this Context context, Action<Java.Lang.Exception> onError = null, Dictionary<string, byte[]> cache = null, bool cacheOnlyFailedRequests = true)
        {
            var builder = new Picasso
                .Builder(context)
                .AddRequestHandler(new PicassoRequestHandler(cache) { CacheOnlyFailedRequests = cacheOnlyFailedRequests });

            if (onError != null)
            {
                builder.Listener(new PicassoListener(onError));
            }

            return builder.Build();
        }

        public static void Into(this RequestCreator creator, ImageView imageView, int tag, Action onSuccess, Action<Java.Lang.Exception> onError)
        {
            // The integer tag is stored on the view before loading starts, so code that handles
            // the callbacks can identify the view.
            imageView.Tag = tag;
            creator.Into(imageView, onSuccess, onError);
        }
    }

    public class PicassoListener : Java.Lang.Object, Picasso.IListener
    {
        private Action<Java.Lang.Exception> onError;

        public PicassoListener(Action<Java.Lang.Exception> onError)
        {
            this.onError = onError;
        }

        public void OnImageLoadFailed(Picasso picasso, Android.Net.Uri uri, Java.Lang.Exception exception)
        {
            this.onError?.Invoke(exception);
        }
    }

    public class PicassoRequestHandler : RequestHandler
    {
        private Dictionary<string, byte[]> cache;

        public bool CacheOnlyFailedRequests { get; set; } = true;

        public PicassoRequestHandler(Dictionary<string, byte[]> cache = null)
        {
            this.cache = cache;
        }

        public override bool CanHandleRequest(Request data)
        {
            // Claims every request that has a Uri, whatever its scheme.
            return data?.Uri != null;
        }

        public override RequestHandler.Result Load(Request uri, int networkPolicy)
        {
            var uriString = uri.Uri.ToString();
            // A policy value of 0 carries no flags and counts as cacheable. Otherwise caching
            // follows the disk-cache write flag.
            var shouldCache = networkPolicy == 0 || NetworkPolicy.ShouldWriteToDiskCache(networkPolicy);
            // Holds the negation of ShouldReadFromDiskCache and is passed as DownloadImage's third
            // argument.
            var readDiskCache = !NetworkPolicy.ShouldReadFromDiskCache(networkPolicy);
            var mediaManager = BrivilorDroidApp.Current.ServiceProvider.GetRequiredService<IMediaService>();

            // The dictionary is consulted only when caching applies and the URI is already a key.
            // In every other case the image is downloaded.
            var imageData = shouldCache && (cache?.ContainsKey(uriString) ?? false)
                    ? cache[uriString]
                    : mediaManager.DownloadImage(uriString, shouldCache, readDiskCache);

            // A null download returns a null Result instead of decoding anything.
            if (imageData == null)
            {
                return null;
            }

            // Writes are locked because several loads may share one dictionary.
            if (shouldCache && cache != null && !CacheOnlyFailedRequests)
            {
                lock (cache)
                {
                    cache[uriString] = imageData;
                }
            }

            // Always reported as loaded from the network, even when the bytes came from the
            // dictionary.
            return new Result(BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length), Picasso.LoadedFrom.Network);
        }
    }
}
