// Stand-in for the CAD host's data-model API: FaceArray.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FaceArray : List<Face>
    {
        public int Size => Count;

        public bool IsEmpty => Count == 0;
    }
}
