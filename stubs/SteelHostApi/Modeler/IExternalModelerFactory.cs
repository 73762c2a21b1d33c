// Stand-in for the steel host's modeler API: makes the modelers of another application's bodies.
namespace Autodesk.AdvanceSteel.Modeler
{
    public interface IExternalModelerFactory
    {
        IModeler CreateModeler();
    }
}
