// Stand-in for the steel host's managed API: an open drawing.
namespace Autodesk.AdvanceSteel.DocumentManagement
{
    public class ASDocument
    {
        public OpenDatabase CurrentDatabase => new OpenDatabase();
    }
}
