// Stand-in for the CAD host's data-model API: FilePath, the model path of a file on disk.
namespace Autodesk.Revit.DB
{
    public class FilePath : ModelPath
    {
        public FilePath(string path) : base(path)
        {
        }
    }
}
