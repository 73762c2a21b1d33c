// Stand-in for the CAD platform's data-model API: a drawing entity.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public class Entity : DBObject
    {
        public string Layer { get; set; } = "0";
    }
}
