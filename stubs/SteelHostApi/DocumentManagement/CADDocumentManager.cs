// Stand-in for the steel host's document API: the current drawing's CAD database.
namespace Autodesk.AdvanceSteel.DocumentManagement
{
    public static class CADDocumentManager
    {
        public static CADLink.Database.Database GetCurrentDwg() => DocumentManager.GetCurrentDocument().CurrentCADDatabase;
    }
}
