// Stand-in for the steel automation COM library: the interface of an object array.
using System.Collections;

namespace AstSTEELAUTOMATIONLib
{
    public interface IAstObjectsArr : IEnumerable
    {
        IAstObject this[object Index] { get; }
        int Count { get; }
        void Add(object pObj);
    }
}
