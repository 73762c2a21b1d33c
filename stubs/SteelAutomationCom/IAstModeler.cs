// Stand-in for the steel automation COM library: the body modeler interface of an object.
namespace AstSTEELAUTOMATIONLib
{
    public interface IAstModeler
    {
        IPoint3dArray intersectWithLine(ILine3d inLine);
    }
}
