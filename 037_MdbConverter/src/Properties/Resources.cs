using System.IO;

namespace MdbConverter.Properties
{
    /// <summary>
    /// The program's embedded resources.
    /// </summary>
    internal class Resources
    {
        /// <summary>
        /// An empty SQLite database file (SQLite opens a zero-length file as a database without
        /// tables).
        /// </summary>
        internal static byte[] Empty
        {
            get
            {
                using (Stream stream = typeof(Resources).Assembly.GetManifestResourceStream("MdbConverter.Properties.Empty.sqlite"))
                using (MemoryStream copy = new MemoryStream())
                {
                    stream.CopyTo(copy);
                    return copy.ToArray();
                }
            }
        }
    }
}
