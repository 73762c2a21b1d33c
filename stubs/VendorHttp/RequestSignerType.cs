// Stand-in for the vendor HTTP framework: RequestSignerType.
namespace Autodesk.Http
{
    public enum RequestSignerType
    {
        None,
        Custom,
    }
}
