// Stand-in for the model extractor program's libraries: RevitIdUtils, element ids from numbers.
using Autodesk.Revit.DB;

namespace RVT2LMV
{
    public static class RevitIdUtils
    {
        public static ElementId Int64ToElementId(long id) => new ElementId(id);
    }
}
