// Stand-in for the CAD host's data-model API: AutodeskAssistantOptions, the user's option to turn the assistant off.
namespace Autodesk.Revit.DB
{
    public static class AutodeskAssistantOptions
    {
        public static bool IsAutodeskAssistantEnabled { get; set; } = true;
    }
}
