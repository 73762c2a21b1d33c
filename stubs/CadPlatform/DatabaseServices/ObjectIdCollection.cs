// Stand-in for the CAD platform's data-model API: a list of object ids.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public class ObjectIdCollection : System.Collections.Generic.List<ObjectId>
    {
    }
}
