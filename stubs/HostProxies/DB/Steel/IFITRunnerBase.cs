// Stand-in for the CAD host's managed proxy layer: IFITRunnerBase, the interface the host calls an add-in's server through.
namespace Autodesk.Revit.Proxy.DB.Steel;

public interface IFITRunnerBase
{
}
