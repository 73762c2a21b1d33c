// Stand-in for the steel host's contours API: how a feature's body is built.
namespace Autodesk.AdvanceSteel.Contours
{
    public interface IBodyRecipe
    {
    }
}
