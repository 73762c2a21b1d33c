// Stand-in for the steel host's contours API: how a feature's body is made.
namespace Autodesk.AdvanceSteel.Contours
{
    public enum eRecipeType
    {
        kExtruding,
        kBeveling,
        kCutting
    }
}
