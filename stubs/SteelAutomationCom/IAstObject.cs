// Stand-in for the steel automation COM library: the interface every model object has.
namespace AstSTEELAUTOMATIONLib
{
    public interface IAstObject
    {
        eClassType Type { get; }
        string Handle { get; }
        bool IsKindOf(eClassType Type);
        Role RoleObject { get; }
        string Material { get; set; }
        string Coating { get; set; }
        string Note { get; set; }
        string ItemNumber { get; set; }
        string Denotation { get; set; }
        string MainPartPrefix { get; set; }
    }
}
