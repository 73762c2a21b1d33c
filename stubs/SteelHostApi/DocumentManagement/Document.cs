// Stand-in for the steel host's managed API: an open drawing.
namespace Autodesk.AdvanceSteel.DocumentManagement
{
    public class Document
    {
        public OpenDatabase CurrentDatabase => new OpenDatabase();
    }
}
