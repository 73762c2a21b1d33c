// Stand-in for the steel host's modelling API: an object's visibility flags.
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class Visibility
    {
    }
}
