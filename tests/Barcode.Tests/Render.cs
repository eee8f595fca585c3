using System;
using System.Collections.Generic;
using System.Drawing;
using System.Linq;
using ZXing;
using Xunit;
using ZXing.Common;

namespace Barcode.Tests
{
    /// <summary>
    /// Reads renders back: through ZXing, or as bar widths and bar heights.
    /// </summary>
    static class Render
    {
        public static Result Read(Bitmap bitmap, BarcodeFormat format, Action<DecodingOptions> options = null)
        {
            BarcodeReader reader = new BarcodeReader();
            // TryHarder also lets ZXing find bars in rotated images.
            reader.Options.TryHarder = true;
            reader.Options.PossibleFormats = new List<BarcodeFormat> { format };
            // Caller options run last, so they can override the defaults above.
            options?.Invoke(reader.Options);
            return reader.Decode(bitmap);
        }

        public static string Text(Bitmap bitmap, BarcodeFormat format, Action<DecodingOptions> options = null)
        {
            Result result = Read(bitmap, format, options);
            // Fails the test here instead of with a NullReferenceException.
            Assert.NotNull(result);
            return result.Text;
        }

        /// <summary>True where the pixel is the bar colour (the watermark is red and never counts).</summary>
        public static bool IsBar(Bitmap bitmap, int x, int y)
        {
            Color c = bitmap.GetPixel(x, y);
            // Below 80 on every channel counts. The red watermark and coloured backgrounds fall
            // outside.
            return c.R < 80 && c.G < 80 && c.B < 80;
        }

        /// <summary>Widths of the alternating bar and space runs along row y, from the first bar to the last.</summary>
        public static List<int> Runs(Bitmap bitmap, int y)
        {
            List<int> runs = new List<int>();
            int x = 0;
            while (!IsBar(bitmap, x, y)) x++;
            int last = bitmap.Width - 1;
            while (!IsBar(bitmap, last, y)) last--;
            bool bar = true;
            int start = x;
            // Going to last + 1 closes the final bar's run.
            for (; x <= last + 1; x++)
            {
                if (x == last + 1 || IsBar(bitmap, x, y) != bar)
                {
                    // A bar at 18-19 followed by a space at 20-25 gives runs 2 and 6.
                    runs.Add(x - start);
                    start = x;
                    bar = !bar;
                }
            }
            return runs;
        }

        /// <summary>The runs of row y written with n (narrowest) and w.</summary>
        public static string NarrowWide(Bitmap bitmap, int y)
        {
            List<int> runs = Runs(bitmap, y);
            // Only the narrowest width maps to 'n'. Every other width, whatever its size, maps to
            // 'w'.
            int narrow = runs.Min();
            return new string(runs.Select(r => r == narrow ? 'n' : 'w').ToArray());
        }

        /// <summary>Columns of the bars along row y (their left edges).</summary>
        public static List<int> BarColumns(Bitmap bitmap, int y)
        {
            List<int> columns = new List<int>();
            for (int x = 0; x < bitmap.Width; x++)
            {
                // Left edge of a bar: a bar pixel with no bar pixel to its left.
                if (IsBar(bitmap, x, y) && (x == 0 || !IsBar(bitmap, x - 1, y))) columns.Add(x);
            }
            return columns;
        }

        /// <summary>True if any pixel of column x between rows y0 and y1 is a bar.</summary>
        public static bool InkIn(Bitmap bitmap, int x, int y0, int y1)
        {
            // y1 is exclusive.
            for (int y = y0; y < y1; y++)
            {
                if (IsBar(bitmap, x, y)) return true;
            }
            return false;
        }

        public static int RedPixels(Bitmap bitmap)
        {
            int count = 0;
            for (int x = 0; x < bitmap.Width; x++)
                for (int y = 0; y < bitmap.Height; y++)
                {
                    Color c = bitmap.GetPixel(x, y);
                    // Strong red with weaker green and blue also catches the watermark's
                    // anti-aliased edges.
                    if (c.R > 200 && c.G < 160 && c.B < 160) count++;
                }
            return count;
        }
    }
}
