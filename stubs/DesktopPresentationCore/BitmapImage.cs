// Stand-in for the desktop presentation core (runs where that framework is missing): BitmapImage; EndInit reads the stream
// into memory when the cache option says so, and decodes nothing.
using System.IO;

namespace System.Windows.Media.Imaging
{
    public class BitmapImage : ImageSource
    {
        public BitmapImage()
        {
        }

        /// <summary>An image of the file at the address; nothing is read or decoded.</summary>
        public BitmapImage(Uri uriSource) => UriSource = uriSource;

        public BitmapCacheOption CacheOption { get; set; }

        public Stream StreamSource { get; set; }

        public Uri UriSource { get; set; }

        /// <summary>The image's bytes, read at EndInit with the on-load cache option.</summary>
        public byte[] Data { get; private set; }

        public void BeginInit()
        {
        }

        public void EndInit()
        {
            if (CacheOption == BitmapCacheOption.OnLoad && StreamSource != null)
            {
                using var copy = new MemoryStream();
                StreamSource.CopyTo(copy);
                Data = copy.ToArray();
            }
        }
    }
}
