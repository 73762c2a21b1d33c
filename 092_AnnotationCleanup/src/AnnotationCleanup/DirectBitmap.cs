using System;
using System.Drawing;
using System.Drawing.Imaging;
using System.IO;
using System.Runtime.InteropServices;

namespace AnnotationCleanup;

/// <summary>
/// A bitmap whose pixel memory is a managed int array, so pixels are read and written as ints. It
/// must be disposed to unpin the array.
/// </summary>
public class DirectBitmap : IDisposable
{
    public Bitmap Bitmap { get; private set; }
    public int[] Bits { get; private set; }
    public bool Disposed { get; private set; }
    public int Height { get; private set; }
    public int Width { get; private set; }

    protected GCHandle BitsHandle { get; private set; }

    public DirectBitmap(int width, int height)
    {
        Width = width;
        Height = height;
        Bits = new int[width * height];
        // Pinned so the garbage collector cannot move the array while the GDI+ bitmap points into
        // it. Dispose frees the handle.
        BitsHandle = GCHandle.Alloc(Bits, GCHandleType.Pinned);
        // The stride is width * 4 bytes: one 32-bit int per pixel with no row padding.
        Bitmap = new Bitmap(width, height, width * 4, PixelFormat.Format32bppPArgb, BitsHandle.AddrOfPinnedObject());
    }

    public static DirectBitmap FromBitmap(Bitmap bitmap)
    {
        DirectBitmap directBitmap = new DirectBitmap(bitmap.Width, bitmap.Height);
        using (Graphics gr = Graphics.FromImage(directBitmap.Bitmap))
        {
            // Drawing converts any source pixel format into this 32-bit buffer.
            gr.DrawImage(bitmap, new Rectangle(0, 0, bitmap.Width, bitmap.Height));
        }
        return directBitmap;
    }

    public static DirectBitmap FromBase64Encoded(string base64Encoded)
    {
        Image image = GetImageFromBase64Encoded(base64Encoded);
        // Rotate180FlipX amounts to a vertical flip. SaveBitmap applies the same flip, so decoding
        // and then saving keeps the source orientation.
        image.RotateFlip(RotateFlipType.Rotate180FlipX);
        return FromBitmap(image as Bitmap);
    }

    private static Image GetImageFromBase64Encoded(string base64Encoded)
    {
        byte[] imageBytes = Convert.FromBase64String(base64Encoded);
        var stream = new MemoryStream(imageBytes, 0, imageBytes.Length);
        Image image = Image.FromStream(stream, true);
        return image;
    }

    public void SaveBitmap(string filepath)
    {
        // This flips the bitmap in place, so each call flips it again.
        Bitmap.RotateFlip(RotateFlipType.Rotate180FlipX);
        Bitmap.Save(filepath);
    }

    /// <summary>
    /// Sets the color of pixel (x, y) to Color. x is the column, y is the row
    /// </summary>
    /// <param name="x">The Col.</param>
    /// <param name="y">The Row</param>
    /// <param name="colour">The Color with alpha + standard R + G + B.</param>
    public void SetPixel(int x, int y, Color colour)
    {
        // Row-major index. With Width 100, pixel (3, 2) is at 3 + 2 * 100 = 203.
        int index = x + (y * Width);
        int col = colour.ToArgb();

        Bits[index] = col;
    }

    /// <summary>
    /// Gets the color of pixel (x, y), x is the column, y is the row
    /// </summary>
    /// <param name="x">The Col.</param>
    /// <param name="y">The Row</param>
    /// <returns>The Color with alpha + standard R + G + B.</returns>
    public Color GetPixel(int x, int y)
    {
        int index = x + (y * Width);
        int col = Bits[index];
        Color result = Color.FromArgb(col);

        return result;
    }

    public void Dispose()
    {
        // Repeated calls return here, so the handle is freed only once.
        if (Disposed)
        {
            return;
        }
        Disposed = true;
        Bitmap.Dispose();
        BitsHandle.Free();
    }
}
