/*
 * Reports the filters and the sort/group entries of an existing schedule. GetScheduleDefinition
 * stores the id without checking it, and Execute resolves that id in the active document. Execute
 * walks the definition's filters and sort/group fields by index and turns each one into a
 * dictionary through BuildFilterInfo and BuildSortGroupInfo. Both helpers name the field through
 * GetFieldName, and the response bundles the schedule name with the two lists.
 */
using System.Collections.Generic;
using System.ComponentModel;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;

namespace Autodesk.MCP.Tools.Tools.Schedule
{
    [McpServerToolType]
    [RevitMCPTool(ForPrivateServer = true)]
    public class GetScheduleDefinitionTool : ToolBase
    {
        public override string ToolName { get; } = "get_schedule_definition";

        private long m_scheduleId;

        [McpServerTool(Name = "get_schedule_definition", Title = "Get Schedule Definition", ReadOnly = true)]
        [Description("Returns the current filters and sort/group entries of an existing schedule. Each returned entry carries its field name and zero-based index; each sort/group entry is flagged with 'isGrouping' to distinguish groupings from pure sortings. Example of a simple prompt to call the tool: Show me the filters and sorts currently applied to schedule 10021.")]
        public Dictionary<string, object> GetScheduleDefinition(
            [Description("Id of the schedule to inspect.")] long scheduleId)
        {
            // There is no range or existence check here; an invalid id is caught in Execute.
            m_scheduleId = scheduleId;

            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            Document doc = uiApp.ActiveUIDocument.Document;

            // A missing id and an element that is not a schedule both give null, so they produce
            // the same error.
            ViewSchedule schedule = doc.GetElement(new ElementId(m_scheduleId)) as ViewSchedule;
            if (schedule == null)
            {
                throw new McpException($"The schedule Id {m_scheduleId} is invalid.");
            }

            ScheduleDefinition definition = schedule.Definition;

            List<Dictionary<string, object>> filters = new List<Dictionary<string, object>>();
            int filterCount = definition.GetFilterCount();
            // The index i is passed along so that each entry records its zero-based position in
            // the definition; for example, the third filter reports index 2.
            for (int i = 0; i < filterCount; i++)
            {
                ScheduleFilter filter = definition.GetFilter(i);
                filters.Add(BuildFilterInfo(definition, i, filter));
            }

            List<Dictionary<string, object>> sortGroups = new List<Dictionary<string, object>>();
            int sgCount = definition.GetSortGroupFieldCount();
            for (int i = 0; i < sgCount; i++)
            {
                ScheduleSortGroupField sgf = definition.GetSortGroupField(i);
                sortGroups.Add(BuildSortGroupInfo(definition, i, sgf));
            }

            return new Dictionary<string, object>
            {
                { "name", schedule.Name },
                { "filters", filters },
                { "sortGroupFields", sortGroups }
            };
        }

        /// <summary>
        /// Builds one filter entry with its index, field name and filter type, then adds valueKind
        /// and value according to the filter's value type.
        /// </summary>
        private static Dictionary<string, object> BuildFilterInfo(ScheduleDefinition def, int index, ScheduleFilter filter)
        {
            var info = new Dictionary<string, object>
            {
                { "index", index },
                { "fieldName", GetFieldName(def, filter.FieldId) },
                { "filterType", filter.FilterType.ToString() }
            };

            // The value types are checked in this order: Null, Double, Integer, ElementId, String.
            // A Null filter gets a valueKind but no value key, and a filter that matches none of
            // the checks gets neither key.
            if (filter.IsNullValue)
            {
                info["valueKind"] = "Null";
            }
            else if (filter.IsDoubleValue)
            {
                info["valueKind"] = "Double";
                info["value"] = filter.GetDoubleValue();
            }
            else if (filter.IsIntegerValue)
            {
                info["valueKind"] = "Integer";
                info["value"] = filter.GetIntegerValue();
            }
            else if (filter.IsElementIdValue)
            {
                info["valueKind"] = "ElementId";
                // The ElementId is returned as its long value so that it serializes as a number.
                info["value"] = filter.GetElementIdValue().Value;
            }
            else if (filter.IsStringValue)
            {
                info["valueKind"] = "String";
                info["value"] = filter.GetStringValue();
            }

            return info;
        }

        /// <summary>
        /// Direction is the name of the SortOrder enum value, and isGrouping comes from
        /// ScheduleToolsHelper.IsScheduleGrouping. The show* flags are copied unchanged from the
        /// sort/group field.
        /// </summary>
        private static Dictionary<string, object> BuildSortGroupInfo(ScheduleDefinition def, int index, ScheduleSortGroupField sgf)
        {
            return new Dictionary<string, object>
            {
                { "index", index },
                { "fieldName", GetFieldName(def, sgf.FieldId) },
                { "direction", sgf.SortOrder.ToString() },
                { "isGrouping", ScheduleToolsHelper.IsScheduleGrouping(sgf) },
                { "showHeader", sgf.ShowHeader },
                { "showFooter", sgf.ShowFooter },
                { "showFooterTitle", sgf.ShowFooterTitle },
                { "showFooterCount", sgf.ShowFooterCount },
                { "showBlankLine", sgf.ShowBlankLine }
            };
        }

        /// <summary>
        /// Falls back to '&lt;unknown&gt;' when GetField returns null or the field's name is null,
        /// so every entry gets a field name string.
        /// </summary>
        private static string GetFieldName(ScheduleDefinition def, ScheduleFieldId fieldId)
        {
            ScheduleField field = def.GetField(fieldId);
            return field?.GetName() ?? "<unknown>";
        }
    }
}
