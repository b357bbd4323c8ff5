/*
 * Loads typefaces from the app's assets and caches them for the process lifetime in a static
 * dictionary keyed by the normalized asset path.
 */
using System;
using System.Collections.Generic;

using Android.App;
using Android.Content;
using Android.Graphics;
using Brivilor.Core;
using Microsoft.Extensions.Logging;

namespace Brivilor.Droid.Core.UI.Helpers
{
    public static class FontManager
    {
        private const string fontDirectory = "Fonts/";
        private static Dictionary<string, Typeface> _fonts = new Dictionary<string, Typeface>();
        
        public static Typeface GetFont(Context context, string assetName)
        {
			if (App.IsInDesignMode)
				return null;

			if (string.IsNullOrEmpty(assetName))
				return null;

			// A bare name gains the directory and a .ttf extension: "Body" becomes
			// "Fonts/Body.ttf", while "Fonts/X.ttc" is kept as it is.
			assetName = FixAssetPath(assetName);

			if (_fonts.TryGetValue(assetName, out Typeface font))
				return font;

			try
			{
				_fonts[assetName] = null;
				font = Typeface.CreateFromAsset(context.Assets, assetName);
				_fonts[assetName] = font;
			}
			catch (Exception ex)
			{
				App.Current.LogError(ex, "GetFont(context, " + assetName + ")", LogLevel.Error);
			}

			// When loading throws, null is cached too, so later requests for that asset return
			// null without trying the file again.
			_fonts[assetName] = font;
			
			return font;
        }
		
		static string FixAssetPath(string fontUrl)
		{
			if (!fontUrl.StartsWith(fontDirectory))
			{
				fontUrl = fontDirectory + fontUrl;
			}
			if (!fontUrl.EndsWith(".ttf") && !fontUrl.EndsWith(".ttc"))
			{
				fontUrl = fontUrl + ".ttf";
			}
			return fontUrl;
		}
    }
}
