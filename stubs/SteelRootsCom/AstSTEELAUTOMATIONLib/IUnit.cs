// Stand-in for the steel automation COM library's declaration of the roots library's unit interface (the same COM interface).
namespace AstSTEELAUTOMATIONLib
{
    public interface IUnit : DSCROOTSCOMLib.IUnit
    {
    }
}
