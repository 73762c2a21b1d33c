// Stand-in for the CAD platform's data-model API: an object's handle in a drawing.
namespace Autodesk.AutoCAD.DatabaseServices
{
    public struct Handle
    {
        public Handle(long value) => Value = value;

        public long Value { get; }
    }
}
