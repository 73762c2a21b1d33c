/*
 * Sends one session-scoped waypoint event per tool run. The event carries the tool name, the
 * execution time in milliseconds and the success flag as string component attributes. Nothing is
 * sent when the API context accessor gives no add-in id.
 */
using Autodesk.ADPDesktopSDK.Facets;
using Autodesk.Revit.ApplicationServices;

namespace Autodesk.Assistant.Tools.Analytics
{
    internal static class McpToolAnalytics
    {
        public static void TrackToolExecution(Application app, string toolName, long executionTimeMs, bool success)
        {
            var addInId = ToolServices.ApiContextAccessor?.AddInId;
            // The send call needs an add-in id, so with none the method returns and no event is
            // sent.
            if (addInId == null)
            {
                return;
            }
                var adpData = new Core(null)
                {
                    Scope = Core.ScopeEnum.Session,
                    Type = Core.TypeEnum.Waypoint
                };
                var adpComponent = adpData.Facet<Component>();
                adpComponent.ComponentName = "MCPToolExecution";
                adpComponent.ComponentType = "waypoint";
                adpComponent.SetComponentAttribute("Rvt.Attr.ToolName", toolName);
                adpComponent.SetComponentAttribute("Rvt.Attr.ExecutionTimeMs", executionTimeMs.ToString());
                adpComponent.SetComponentAttribute("Rvt.Attr.Success", success.ToString());

                app.SendAdpData(addInId, adpData);
        }
    }
}
