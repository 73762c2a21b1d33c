/*
 * Wraps one referenced file, given at construction, and exposes it read-only through File.
 */
namespace eTransmitForRevitDB
{
    public class FileEventArgs
    {
        private AReferencedFile m_file;

        public FileEventArgs(AReferencedFile aFile)
        {
            m_file = aFile;
        }

        public AReferencedFile File { get
        {
            return m_file;
        } }
    }
}
