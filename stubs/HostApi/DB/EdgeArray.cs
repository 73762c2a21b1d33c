// Stand-in for the CAD host's data-model API: EdgeArray.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class EdgeArray : List<Edge>
    {
        public int Size => Count;
    }
}
