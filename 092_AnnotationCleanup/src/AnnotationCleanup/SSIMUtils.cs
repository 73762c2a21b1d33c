using System;
using System.Drawing;

namespace AnnotationCleanup;

/// <summary>
/// Structural similarity (SSIM) of two grey-level image patches: 1 for identical patches, near 0 for
/// unrelated ones. Patches of different sizes are compared over their common top-left region.
/// </summary>
public class SSIMUtils
{
    // The usual stabilising constants for 8-bit values: (0.01 * 255)^2 and (0.03 * 255)^2.
    private const double C1 = 6.5025;
    private const double C2 = 58.5225;

    /// <summary>A patch of grey levels (0..255), row by row.</summary>
    public class Grid
    {
        public Grid(int width, int height)
        {
            Width = width;
            Height = height;
            Values = new double[width * height];
        }

        public int Width { get; }

        public int Height { get; }

        public double[] Values { get; }

        public double this[int x, int y]
        {
            get => Values[x + (y * Width)];
            set => Values[x + (y * Width)] = value;
        }
    }

    /// <summary>The grey levels (ITU-R BT.601 luma) of the bitmap's pixels inside the rectangle.</summary>
    public static Grid ConvertDirectBitmapRect(DirectBitmap bitmap, Rectangle rect)
    {
        var grid = new Grid(Math.Max(0, rect.Width), Math.Max(0, rect.Height));
        for (int y = 0; y < grid.Height; y++)
        {
            for (int x = 0; x < grid.Width; x++)
            {
                int argb = bitmap.Bits[rect.X + x + ((rect.Y + y) * bitmap.Width)];
                grid[x, y] = (0.299 * ((argb >> 16) & 0xFF)) + (0.587 * ((argb >> 8) & 0xFF)) + (0.114 * (argb & 0xFF));
            }
        }
        return grid;
    }

    /// <summary>The SSIM of the two patches over their common region; 0 when that region is empty.</summary>
    public double ComputeSSIM(Grid a, Grid b)
    {
        int width = Math.Min(a.Width, b.Width);
        int height = Math.Min(a.Height, b.Height);
        int n = width * height;
        if (n == 0)
            return 0.0;

        double meanA = 0, meanB = 0;
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
            {
                meanA += a[x, y];
                meanB += b[x, y];
            }
        meanA /= n;
        meanB /= n;

        double varA = 0, varB = 0, covariance = 0;
        for (int y = 0; y < height; y++)
            for (int x = 0; x < width; x++)
            {
                double da = a[x, y] - meanA, db = b[x, y] - meanB;
                varA += da * da;
                varB += db * db;
                covariance += da * db;
            }
        if (n > 1)
        {
            varA /= n - 1;
            varB /= n - 1;
            covariance /= n - 1;
        }

        return ((2 * meanA * meanB) + C1) * ((2 * covariance) + C2)
            / (((meanA * meanA) + (meanB * meanB) + C1) * (varA + varB + C2));
    }
}
