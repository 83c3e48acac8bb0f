// Stand-in for Android.Graphics and Android.Media.ExifInterface (Mono.Android): colours, and
// bitmaps that really decode, scale, rotate and compress images (through SkiaSharp), as the
// photo provider needs.
using System;
using System.IO;
using System.Threading.Tasks;
using SkiaSharp;

namespace Android.Graphics
{
    public struct Color
    {
        public Color(byte r, byte g, byte b, byte a)
        {
            R = r;
            G = g;
            B = b;
            A = a;
        }

        public Color(int argb) : this((byte)(argb >> 16), (byte)(argb >> 8), (byte)argb, (byte)(argb >> 24))
        {
        }

        public byte R { get; }
        public byte G { get; }
        public byte B { get; }
        public byte A { get; }

        public static Color Transparent => new Color(0, 0, 0, 0);
        public static Color White => new Color(255, 255, 255, 255);
        public static Color Black => new Color(0, 0, 0, 255);

        public int ToArgb() => (A << 24) | (R << 16) | (G << 8) | B;
    }

    public class ColorFilter : Java.Lang.Object
    {
    }

    public class PorterDuffColorFilter : ColorFilter
    {
        /// <summary>
        /// The mode is dropped in this stub and only the colour is kept; Android blends the colour
        /// by the given mode.
        /// </summary>
        public PorterDuffColorFilter(Color color, PorterDuff.Mode mode)
        {
            Color = color;
        }

        public Color Color { get; }
    }

    public class PorterDuff : Java.Lang.Object
    {
        public enum Mode
        {
            SrcIn,
            SrcAtop,
            Multiply,
        }
    }

    public class Matrix : Java.Lang.Object
    {
        public float Rotation { get; private set; }

        public bool PostRotate(float degrees)
        {
            Rotation = (Rotation + degrees) % 360;
            return true;
        }
    }

    public class Bitmap : Java.Lang.Object
    {
        internal Bitmap(SKBitmap bitmap)
        {
            Native = bitmap;
        }

        internal SKBitmap Native { get; private set; }

        public int Width => Native.Width;

        public int Height => Native.Height;

        public static Bitmap CreateScaledBitmap(Bitmap src, int dstWidth, int dstHeight, bool filter)
        {
            return new Bitmap(src.Native.Resize(new SKImageInfo(dstWidth, dstHeight), new SKSamplingOptions(filter ? SKFilterMode.Linear : SKFilterMode.Nearest)));
        }

        /// <summary>The given part of the source, turned by the matrix's rotation.</summary>
        public static Bitmap CreateBitmap(Bitmap source, int x, int y, int width, int height, Matrix m, bool filter)
        {
            var quarterTurn = ((int)m.Rotation / 90) % 2 != 0;
            var result = new SKBitmap(quarterTurn ? height : width, quarterTurn ? width : height);
            using (var canvas = new SKCanvas(result))
            {
                canvas.Translate(result.Width / 2f, result.Height / 2f);
                canvas.RotateDegrees(m.Rotation);
                canvas.Translate(-width / 2f, -height / 2f);
                canvas.DrawBitmap(source.Native, new SKRect(x, y, x + width, y + height), new SKRect(0, 0, width, height));
            }

            return new Bitmap(result);
        }

        public Task<bool> CompressAsync(CompressFormat format, int quality, Stream stream)
        {
            var encoded = format == CompressFormat.Png ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg;
            // Webp has no case of its own here and is written as JPEG, while Android writes WebP.
            return Task.FromResult(Native.Encode(stream, encoded, quality));
        }

        public void Recycle()
        {
            Native?.Dispose();
            Native = null;
        }

        protected override void Dispose(bool disposing)
        {
            if (disposing)
            {
                Recycle();
            }
        }

        public enum CompressFormat
        {
            Jpeg,
            Png,
            Webp,
        }
    }

    public static class BitmapFactory
    {
        public static Bitmap DecodeFile(string pathName, Options opts)
        {
            if (opts?.InJustDecodeBounds == true)
            {
                using (var codec = SKCodec.Create(pathName))
                {
                    opts.OutWidth = codec?.Info.Width ?? -1;
                    opts.OutHeight = codec?.Info.Height ?? -1;
                    return null;
                }
            }

            var bitmap = SKBitmap.Decode(pathName);
            if (bitmap == null)
            {
                return null;
            }

            var sample = Math.Max(1, opts?.InSampleSize ?? 1);
            if (sample > 1)
            {
                // Android rounds InSampleSize down to a power of two; this stub divides by the
                // value as given, so 3 turns a 4000×3000 photo into 1333×1000, where Android would
                // use 2 and give 2000×1500.
                var sampled = bitmap.Resize(new SKImageInfo(bitmap.Width / sample, bitmap.Height / sample), new SKSamplingOptions(SKFilterMode.Linear));
                bitmap.Dispose();
                bitmap = sampled;
            }

            return new Bitmap(bitmap);
        }

        public static Bitmap DecodeResource(Android.Content.Res.Resources res, int id)
        {
            var path = Android.Content.Res.Resources.DrawablePath(id);
            return path != null && File.Exists(path) ? DecodeFile(path, null) : null;
        }

        public class Options : Java.Lang.Object
        {
            public bool InJustDecodeBounds { get; set; }

            public int OutWidth { get; set; }

            public int OutHeight { get; set; }

            public int InSampleSize { get; set; }
        }
    }
}

namespace Android.Graphics.Drawables
{
    public class Drawable : Java.Lang.Object
    {
    }
}

namespace Android.Graphics.Pdf
{
    public class PdfDocument : Java.Lang.Object
    {
    }
}

namespace Android.Media
{
    public enum Orientation
    {
        Undefined = 0,
        Normal = 1,
        FlipHorizontal = 2,
        Rotate180 = 3,
        FlipVertical = 4,
        Transpose = 5,
        Rotate90 = 6,
        Transverse = 7,
        Rotate270 = 8,
    }

    /// <summary>Reads a JPEG's EXIF orientation.</summary>
    public class ExifInterface : Java.Lang.Object
    {
        public const string TagOrientation = "Orientation";

        private readonly int _orientation;

        public ExifInterface(string filename)
        {
            using (var codec = SKCodec.Create(filename))
            {
                _orientation = codec == null ? 0 : (int)codec.EncodedOrigin;
            }
        }

        public int GetAttributeInt(string tag, int defaultValue)
        {
            return tag == TagOrientation && _orientation != 0 ? _orientation : defaultValue;
        }
    }
}
