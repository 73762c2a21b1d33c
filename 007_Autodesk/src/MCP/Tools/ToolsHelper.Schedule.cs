namespace Autodesk.MCP.Tools;

using Autodesk.MCP.Tools.Models;
using Autodesk.MCP.Tools.Tools.Schedule;
using Autodesk.Revit.DB;

/// <summary>
/// Shared checks of the tools: schedule fields and their sort/group entries.
/// </summary>
internal static partial class ToolsHelper
{
    /// <summary>
    /// These members only forward to ScheduleToolsHelper, so the tools and that helper share one
    /// implementation of the schedule checks.
    /// </summary>
    public static ScheduleField? FindScheduleField(ScheduleDefinition schDefinition, string fieldName) =>
        ScheduleToolsHelper.FindScheduleField(schDefinition, fieldName);

    public static bool IsScheduleGrouping(ScheduleSortGroupField sgf) => ScheduleToolsHelper.IsScheduleGrouping(sgf);

    public static void ValidateScheduleRemoveTargets(bool removeAll, ScheduleFieldTarget[]? targets) =>
        ScheduleToolsHelper.ValidateScheduleRemoveTargets(removeAll, targets);
}
