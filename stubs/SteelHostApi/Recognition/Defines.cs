// Stand-in for the steel host's managed API: the recognition defines (a placeholder; the report code imports the name only).
namespace Autodesk.AdvanceSteel.Recognition
{
    public static class Defines
    {
    }
}
