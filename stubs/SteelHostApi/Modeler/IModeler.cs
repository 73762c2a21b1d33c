// Stand-in for the steel host's modeler API: a body that a modeler builds for an element.
namespace Autodesk.AdvanceSteel.Modeler
{
    public interface IModeler
    {
        IModeler Copy();
    }
}
