// Stand-in for the steel host's modelling API: a driven object that builds parts by itself (a joint).
namespace Autodesk.AdvanceSteel.ConstructionTypes
{
    public class AutoConstructionObject : PassiveConstructionObject
    {
    }
}
