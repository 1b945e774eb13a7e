// Stand-in for the SignaturePad.Forms package (not served here): a pad that holds the strokes drawn
// on it (the phone's `sign` command draws them) and gives them back as an image, drawn by SkiaSharp.
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Threading.Tasks;
using SkiaSharp;
using Xamarin.Forms;

namespace SignaturePad.Forms
{
    public enum SignatureImageFormat { Png, Jpeg }

    public class SignaturePadView : View
    {
        public Color StrokeColor { get; set; }
        public float StrokeWidth { get; set; } = 2;
        public string CaptionText { get; set; }
        public double CaptionFontSize { get; set; }
        public Color CaptionTextColor { get; set; }
        public double PromptFontSize { get; set; }

        /// <summary>Each stroke is the points of one touch, from finger down to finger up.</summary>
        public IEnumerable<IEnumerable<Point>> Strokes { get; set; } = new List<IEnumerable<Point>>();

        public bool IsBlank => !Strokes.Any(s => s.Any());

        /// <summary>The strokes as an image in the colours asked for; a blank pad gives none.</summary>
        public Task<Stream> GetImageStreamAsync(SignatureImageFormat format, Color strokeColor, Color fillColor, float scale, bool shouldCrop = true, bool keepAspectRatio = true)
        {
            if (IsBlank)
                return Task.FromResult<Stream>(null);
            var points = Strokes.SelectMany(s => s).ToList();
            var margin = StrokeWidth;
            var left = shouldCrop ? points.Min(p => p.X) - margin : 0;
            var top = shouldCrop ? points.Min(p => p.Y) - margin : 0;
            var width = (int)((points.Max(p => p.X) - left + margin) * scale) + 1;
            var height = (int)((points.Max(p => p.Y) - top + margin) * scale) + 1;
            using (var bitmap = new SKBitmap(width, height))
            using (var canvas = new SKCanvas(bitmap))
            using (var paint = new SKPaint { Color = Skia(strokeColor), StrokeWidth = StrokeWidth * scale, Style = SKPaintStyle.Stroke, IsAntialias = true, StrokeCap = SKStrokeCap.Round })
            {
                canvas.Clear(Skia(fillColor));
                foreach (var stroke in Strokes)
                {
                    var path = new SKPath();
                    var first = true;
                    foreach (var p in stroke)
                    {
                        var point = new SKPoint((float)((p.X - left) * scale), (float)((p.Y - top) * scale));
                        if (first)
                            path.MoveTo(point);
                        else
                            path.LineTo(point);
                        first = false;
                    }
                    canvas.DrawPath(path, paint);
                }
                var image = SKImage.FromBitmap(bitmap).Encode(format == SignatureImageFormat.Png ? SKEncodedImageFormat.Png : SKEncodedImageFormat.Jpeg, 100);
                return Task.FromResult<Stream>(new MemoryStream(image.ToArray()));
            }
        }

        static SKColor Skia(Color color) => new SKColor((byte)(color.R * 255), (byte)(color.G * 255), (byte)(color.B * 255), (byte)(color.A * 255));
    }
}
