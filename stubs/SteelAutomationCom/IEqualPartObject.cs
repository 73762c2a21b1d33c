// Stand-in for the steel automation COM library: the interface of a part that has a material (beams and plates).
namespace AstSTEELAUTOMATIONLib
{
    public interface IEqualPartObject : IAstObject
    {
        string Material { get; set; }
    }
}
