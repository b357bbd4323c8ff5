using Android.Graphics;

namespace Brivilor.Droid.Helpers
{
    public static class BitmapExtensions
    {
        /// <summary>
        /// Scales down, keeping the aspect ratio, to fit maxWidth x maxHeight; a bitmap that
        /// already fits is returned as is. Example: 400x200 into 100x100 gives 100x50.
        /// </summary>
        public static Bitmap ScaledToMaxSize(this Bitmap bitmap, int maxWidth, int maxHeight)
        {
            var ratio = System.Math.Min((float)maxWidth / bitmap.Width, (float)maxHeight / bitmap.Height);
            if (ratio >= 1)
            {
                return bitmap;
            }
            return Bitmap.CreateScaledBitmap(bitmap, (int)(bitmap.Width * ratio), (int)(bitmap.Height * ratio), true);
        }
    }
}
