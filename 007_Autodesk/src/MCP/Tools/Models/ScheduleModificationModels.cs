/*
 * Defines the input shapes a schedule-editing tool accepts for adding or removing filters, sorts
 * and groupings on a Revit schedule. Each entry names a schedule field by string. Filters carry
 * their type and value as strings, while sorts and groups use the Revit ScheduleSortOrder.
 * ScheduleFieldTarget points to an existing entry by field name or index.
 * ScheduleModificationOperation chooses between adding and removing. These classes only hold data
 * and defaults, and nothing here checks them.
 */
using Autodesk.Revit.DB;
using System.ComponentModel;

namespace Autodesk.MCP.Tools.Models
{
    public class ScheduleFilterInput
    {
        [Description("Name of the schedule field to filter on.")]
        public string FieldName { get; set; }

        /// <summary>
        /// FilterType is a free string, not an enum, so a spelling outside the listed names is not
        /// rejected by this type.
        /// </summary>
        [Description("Filter type to apply. One of: 'Equal', 'NotEqual', 'Contains', 'NotContains', 'GreaterThan', 'LessThan', 'GreaterThanOrEqual', 'LessThanOrEqual', 'BeginsWith', 'EndsWith', 'HasNoValue', 'HasValue'.")]
        public string FilterType { get; set; }

        [Description("(optional) The filter value as a string. Can be a display name (e.g. 'Level 1'), a numeric value (when 'isNumeric' is true), or an element Id. For 'HasNoValue' and 'HasValue' filter types, omit this field.")]
        public string Value { get; set; }

        [Description("(optional) Set to true when the schedule field stores a numeric value (e.g. Area, Length). If false, the value is matched as text or resolved to an ElementId. Default is false.")]
        public bool IsNumeric { get; set; } = false;

        [Description("(optional) If true, text matching is case-sensitive. Default is false.")]
        public bool IsCaseSensitive { get; set; } = false;
    }

    public class ScheduleSortInput
    {
        [Description("Name of the schedule field to sort by.")]
        public string FieldName { get; set; }

        [Description("Sort direction.")]
        public ScheduleSortOrder Direction { get; set; } = ScheduleSortOrder.Ascending;

        /// <summary>
        /// Lower numbers rank first, so 0 comes before 1. The value is not range-checked here, so a
        /// negative number is accepted.
        /// </summary>
        [Description("(optional) Priority of this sort among multiple sorts. 0 is the primary sort, 1 is secondary, and so on. Default is 0.")]
        public int SortOrder { get; set; } = 0;
    }

    public class ScheduleGroupInput
    {
        [Description("Name of the schedule field to group by.")]
        public string FieldName { get; set; }

        [Description("(optional) Sort direction within the group. Default is Ascending.")]
        public ScheduleSortOrder Direction { get; set; } = ScheduleSortOrder.Ascending;

        [Description("(optional) If true, shows a footer row at the end of each group. Default is false.")]
        public bool ShowFooter { get; set; } = false;

        [Description("(optional) If true, shows the field name in the footer. Default is false.")]
        public bool ShowFooterTitle { get; set; } = false;

        [Description("(optional) If true, shows the count of items in the footer. Default is false.")]
        public bool ShowFooterCount { get; set; } = false;

        /// <summary>
        /// ShowHeader is the only group flag that defaults to true, so a group given no options
        /// still gets a header row.
        /// </summary>
        [Description("(optional) If true, shows a header row at the start of each group. Default is true.")]
        public bool ShowHeader { get; set; } = true;

        [Description("(optional) If true, inserts a blank line between groups. Default is false.")]
        public bool ShowBlankLine { get; set; } = false;
    }

    /// <summary>
    /// Identifies a schedule filter or sort-group entry to modify or remove.
    /// At least one of <see cref="FieldName"/> or <see cref="Index"/> must be provided.
    /// If both are supplied, the field at the specified index must match <see cref="FieldName"/>.
    /// </summary>
    public class ScheduleFieldTarget
    {
        /// <summary>
        /// Both target properties are nullable so that an omitted one can be told apart from an
        /// empty name or from index 0.
        /// </summary>
        [Description("Name of the schedule field to target. Mutually exclusive with 'index'. If multiple entries exist for the same field, the call fails with an error listing the matching indexes — pass 'index' to disambiguate.")]
        public string? FieldName { get; set; }

        [Description("Zero-based index of the entry in the schedule's filter or sort-group list (as returned by get_schedule_definition). Mutually exclusive with 'fieldName'.")]
        public int? Index { get; set; }
    }

    /// <summary>
    /// Add and Remove take the implicit values 0 and 1.
    /// </summary>
    public enum ScheduleModificationOperation
    {
        Add,
        Remove
    }
}
