// Stand-in for the steel host's modelling API: a plate edge shortening.
namespace Autodesk.AdvanceSteel.Modelling
{
    public class PlateFeatShortening : Feature
    {
    }
}
