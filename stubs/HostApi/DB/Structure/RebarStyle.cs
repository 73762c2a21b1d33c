// Stand-in for the CAD host's data-model API: RebarStyle, standard bars or stirrups and ties.
namespace Autodesk.Revit.DB.Structure
{
    public enum RebarStyle
    {
        Standard,
        StirrupTie
    }
}
