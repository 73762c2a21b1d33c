// Stand-in for the CAD host's data-model API: EdgeArrayArray, the edge loops of a face.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class EdgeArrayArray : List<EdgeArray>
    {
        public int Size => Count;

        public EdgeArrayArrayIterator ForwardIterator() => new EdgeArrayArrayIterator(this);
    }
}
