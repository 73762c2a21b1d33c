// Stand-in for the steel host's modeler API: a body of a model object.
namespace Autodesk.AdvanceSteel.Modeler
{
    public class ModelerBody
    {
    }
}
