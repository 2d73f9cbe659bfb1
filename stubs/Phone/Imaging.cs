// Stand-in for Windows Phone's System.Windows.Media.Imaging and for ImageTools (not served by any registry here):
// images are decoded and written as JPEG through SkiaSharp.
using System;
using System.IO;
using System.Windows.Media.Imaging;
using SkiaSharp;

namespace System.Windows.Media.Imaging
{
    public class BitmapSource
    {
        internal SKBitmap Bitmap;

        public int PixelWidth => Bitmap.Width;
        public int PixelHeight => Bitmap.Height;
    }

    public class BitmapImage : BitmapSource
    {
        public void SetSource(Stream streamSource) { Bitmap = SKBitmap.Decode(streamSource); }
    }

    public class WriteableBitmap : BitmapSource
    {
        internal WriteableBitmap(SKBitmap bitmap) { Bitmap = bitmap; }

        public WriteableBitmap(BitmapSource source) : this(source.Bitmap.Copy()) { }

        public void SaveJpeg(Stream targetStream, int targetWidth, int targetHeight, int orientation, int quality)
        {
            using (SKBitmap scaled = Bitmap.Resize(new SKSizeI(targetWidth, targetHeight), SKSamplingOptions.Default))
                scaled.Encode(targetStream, SKEncodedImageFormat.Jpeg, quality);
        }
    }
}

namespace ImageTools
{
    public class ExtendedImage
    {
        internal SKBitmap Bitmap;

        public event EventHandler LoadingCompleted;

        public void SetSource(Stream stream)
        {
            Bitmap = SKBitmap.Decode(stream);
            if (Bitmap != null) // an image that fails to load raises no LoadingCompleted
                LoadingCompleted?.Invoke(this, EventArgs.Empty);
        }
    }
}

namespace ImageTools.IO
{
    public static class Decoders
    {
        // SkiaSharp decodes every format that the app registers.
        public static void AddDecoder<TDecoder>() { }
    }
}

namespace ImageTools.IO.Gif
{
    public class GifDecoder { }
}

namespace ImageTools.Utils
{
    public static class ImageExtensions
    {
        public static WriteableBitmap ToBitmap(this ImageTools.ExtendedImage image) => new WriteableBitmap(image.Bitmap);
    }
}
