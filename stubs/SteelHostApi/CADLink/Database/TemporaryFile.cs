// Stand-in for the steel host's CAD-link database: a temporary file that is deleted when disposed.
namespace Autodesk.AdvanceSteel.CADLink.Database
{
    public class TemporaryFile : System.IDisposable
    {
        public TemporaryFile(string path) => Path = path;

        public string Path { get; }

        public void Dispose()
        {
            if (!string.IsNullOrEmpty(Path) && System.IO.File.Exists(Path))
                System.IO.File.Delete(Path);
        }
    }
}
