// Stand-in for the steel host's modelling API: the base of the host's model objects (named by an alias; nothing used from it).
namespace Autodesk.AdvanceSteel.Modelling
{
    public class ABCObject : CADAccess.FilerObject
    {
    }
}
