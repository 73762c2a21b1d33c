// Stand-in for the CAD host's managed proxy layer: PublicAPICreator, makes the public API object for a proxy.
namespace Autodesk.Revit.Proxy;

public delegate object PublicAPICreator(object proxy);
