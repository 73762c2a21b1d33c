// Stand-in for the CAD host's managed proxy layer: FabricationReportTypeProxy, the proxy side of a host enumeration (values pass through as the native int).
namespace Autodesk.Revit.Proxy;

public enum FabricationReportTypeProxy
{
}
