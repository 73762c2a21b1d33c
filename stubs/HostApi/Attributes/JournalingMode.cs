// Stand-in for the CAD host's data-model API: JournalingMode, what the host journals for an external command.
namespace Autodesk.Revit.Attributes
{
    public enum JournalingMode
    {
        UsingCommandData = 0,
        NoCommandData = 1
    }
}
