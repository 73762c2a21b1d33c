// Stand-in for the steel automation COM library's declaration of the geometry library's point-array interface.
namespace AstSTEELAUTOMATIONLib
{
    public interface IPoint3dArray : System.Collections.IEnumerable
    {
        IPoint3d this[object Index] { get; }
    }
}
