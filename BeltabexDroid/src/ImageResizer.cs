using System;
using SkiaSharp;

[assembly: Xamarin.Forms.Dependency(typeof(Beltabex.Droid.ImageResizer))]

namespace Beltabex.Droid
{
    /// <summary>
    /// Scales an image to fit within width x height, keeping its aspect ratio, and encodes it as JPEG.
    /// Skia decodes a photo upright, as its recorded orientation says.
    /// </summary>
    public class ImageResizer : IImageResizer
    {
        public byte[] ResizeImage(byte[] imageData, float width, float height)
        {
            using (var image = SKImage.FromEncodedData(imageData) ?? throw new ArgumentException("Not an image"))
            {
                float scale = Math.Min(width / image.Width, height / image.Height);
                var size = new SKRectI(0, 0, Math.Max(1, (int)Math.Round(image.Width * scale)), Math.Max(1, (int)Math.Round(image.Height * scale)));
                using (var bitmap = new SKBitmap(size.Width, size.Height))
                using (var canvas = new SKCanvas(bitmap))
                {
                    canvas.DrawImage(image, size, new SKSamplingOptions(SKFilterMode.Linear, SKMipmapMode.Linear));
                    canvas.Flush();
                    using (var result = SKImage.FromBitmap(bitmap))
                    using (var data = result.Encode(SKEncodedImageFormat.Jpeg, 85))
                    {
                        return data.ToArray();
                    }
                }
            }
        }

        public byte[] ResizePhoto(byte[] imageData, float width, float height, string path)
        {
            return ResizeImage(imageData, width, height);
        }
    }
}
