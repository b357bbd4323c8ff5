using Android.Graphics;
using System.IO;

namespace Brivilor.Droid.Helpers
{
    public class ImageHelper
    {
        /// <summary>
        /// Scales to width x height first, then rotates 90 degrees, so the output is height x
        /// width.
        /// </summary>
        public static byte[] RotateBitmap(byte[] imageData, int width, int height)
        {
            var bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);

            Matrix matrix = new Matrix();
            matrix.SetRotate(90);

            var srcBitmap = Bitmap.CreateScaledBitmap(bitmap, width, height, false);
            var rotatedBitmap = Bitmap.CreateBitmap(srcBitmap, 0, 0, srcBitmap.Width, srcBitmap.Height, matrix, true);

            using (var stream = new MemoryStream())
            {
                // Quality 100 keeps maximum JPEG quality at the cost of size.
                rotatedBitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                return stream.ToArray();
            }
        }

        /// <summary>
        /// Center-crop: scales to cover the target box, then crops the middle. Example: 400x200 to
        /// 100x100 scales to 200x100 and crops from x=50.
        /// </summary>
        public static byte[] ReduceBitmap(byte[] imageData, int width, int height)
        {
            var bitmap = BitmapFactory.DecodeByteArray(imageData, 0, imageData.Length);

            // Calculer le rapport d'aspect de l'image originale
            float bitmapAspectRatio = (float)bitmap.Width / bitmap.Height;
            float desiredAspectRatio = (float)width / height;

            // Calculer les dimensions de l'image agrandie à l'intérieur de la zone de remplissage cible
            int scaledWidth, scaledHeight;
            if (bitmapAspectRatio > desiredAspectRatio)
            {
                scaledHeight = height;
                // Wider source: height matches and width overflows.
                scaledWidth = System.Math.Max(width, (int)(height * bitmapAspectRatio));
            }
            else
            {
                scaledWidth = width;
                // Taller or equal source: width matches and height overflows.
                scaledHeight = System.Math.Max(height, (int)(width / bitmapAspectRatio));
            }

            // Agrandir l'image à l'intérieur du cadre cible
            var scaledBitmap = Bitmap.CreateScaledBitmap(bitmap, scaledWidth, scaledHeight, false);

            // Calculer les décalages x et y pour centrer l'image agrandie
            int offsetX = (scaledWidth - width) / 2;
            // The scaled sides are kept at least as large as the target, so the crop stays
            // inside the scaled bitmap.
            int offsetY = (scaledHeight - height) / 2;

            // Rogner l'image agrandie pour ajuster les dimensions finales
            var croppedBitmap = Bitmap.CreateBitmap(scaledBitmap, offsetX, offsetY, width, height);

            using (var stream = new MemoryStream())
            {
                croppedBitmap.Compress(Bitmap.CompressFormat.Jpeg, 100, stream);
                return stream.ToArray();
            }
        }
    }
}
