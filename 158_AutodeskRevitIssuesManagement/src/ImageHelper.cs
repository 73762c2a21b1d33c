/*
 * Loads a WPF image by file name from the Resources folder beside the given assembly path,
 * returning null when that path has no directory part.
 */
using System.IO;
using System.Windows.Media;
using System.Windows.Media.Imaging;

namespace Autodesk.Revit.Issues.Management;

public class ImageHelper : IImageHelper
{
    public ImageSource? GetImage(string name, string assemblyPath)
    {
        // This will break if assembly location is changed!
        var binDirectory = Path.GetDirectoryName(assemblyPath);
        const string resourceDirectory = @"Resources\";

        if (binDirectory == null)
        {
            return null;
        }

        // For C:\Addin\Addin.dll and icon.png this yields C:\Addin\Resources\icon.png, loaded from
        // that absolute file URI.
        var imagePath = Path.Combine(binDirectory, resourceDirectory + name);
        return new BitmapImage(new Uri(imagePath, UriKind.Absolute));
    }
}
