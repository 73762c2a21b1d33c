// Stand-in for the steel host's managed API: its constants (a placeholder; the report code imports the name only).
namespace Autodesk.AdvanceSteel.ConstantData
{
    public static class Constants
    {
    }
}
