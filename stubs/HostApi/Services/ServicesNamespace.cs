// Stand-in for the CAD host's data-model API: the Autodesk.Revit.Services namespace, which add-ins import; nothing in it is used.
namespace Autodesk.Revit.Services
{
    public static class ServicesNamespace
    {
    }
}
