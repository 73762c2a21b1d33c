/*
 * Validates an array of filter descriptions, stores it with the schedule id, and later turns each
 * entry into a Revit schedule filter inside one transaction. The tool method checks only the shape
 * of the input: the array must be non-empty, each filter type must parse, and flagged values must
 * be numeric text. Execute checks that the schedule and each named field exist. Execute receives
 * only the UIApplication, so it reads the arguments from fields that must be set before
 * ProcessRequest is called. Any failure in Execute rolls back the whole batch, so filters are
 * added all or none.
 */
using System.ComponentModel;
using System.Globalization;
using Autodesk.Assistant.Tools.Models;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol.Server;

namespace Autodesk.Assistant.Tools.Tools.Schedule
{
    /// <summary>
    /// Tool for adding filters to a schedule with users input.
    /// </summary>
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class AddScheduleFiltersTool : ToolBase
    {
        public override string ToolName => "addScheduleFilters";
        [McpServerTool(Name = "addScheduleFilters", Title = "Add Schedule Filters", ReadOnly = false)]
        [Description("Add filters to an existing schedule to show only elements that match specific criteria.")]
        public Dictionary<string, object> AddScheduleFilters([Description("The schedule ID to add filters to")] long scheduleId,
            [Description("Array of group configurations. Filter type inside needs to be one of the values: Equal, NotEqual, Contains, NotContains, GreaterThan, LessThan, GreaterThanOrEqual, LessThanOrEqual, BeginsWith, EndsWith, HasNoValue, HasValue")] ScheduleFilterInput[] groupFields)
        {
            // A null or empty array is rejected before any state is stored, so Execute never runs
            // with an empty batch.
            if (groupFields == null || groupFields.Length == 0)
            {
                return HandleError("Argument exception for 'groupFields': At least one filter field must be specified");
            }
            // validate the input filter type
            foreach (var field in groupFields)
            {
                // Every entry is checked before any is applied, so one bad entry rejects the whole
                // request with an error that names it.
                if (string.IsNullOrWhiteSpace(field.filterType))
                {
                    return HandleError($"Argument exception for filter on field '{field.fieldName}': Filter type cannot be empty");
                }
                // parse the results
                if (!Enum.TryParse<ScheduleFilterType>(field.filterType, out var filterType))
                {
                    // Enum.TryParse is case-sensitive here, so 'equal' fails while 'Equal' passes.
                    // The parsed value is discarded here and parsed again in Execute.
                    return HandleError($"Argument exception for 'filterType': Unknown filter type '{field.filterType}'. Valid values are: Equal, NotEqual, Contains, NotContains, GreaterThan, LessThan, GreaterThanOrEqual, LessThanOrEqual, BeginsWith, EndsWith, HasNoValue, HasValue");
                }
                // validate numeric value if needed
                if (field.isNumeric && !double.TryParse(field.value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out _))
                {
                    // Parsing uses the invariant culture with float and thousands styles, so
                    // '1,200.5' passes as 1200.5 and '-3.5e2' passes as -350. Entries whose
                    // isNumeric is false skip this check and keep their raw text.
                    return HandleError($"Argument exception for 'value': Invalid numeric value '{field.value}' for field '{field.fieldName}'");
                }
            }
            // These fields are the only way the arguments reach Execute, and every call overwrites
            // both of them.
            m_scheduleId = scheduleId;
            m_filtersFields = groupFields;
            return ProcessRequest();
        }

        private long m_scheduleId;
        /// <summary>
        /// The null-forgiving initializer only silences nullable warnings; AddScheduleFilters
        /// assigns the field before ProcessRequest runs.
        /// </summary>
        private ScheduleFilterInput[] m_filtersFields = null!;

        /// <summary>
        /// Resolves the schedule, then adds one filter per stored entry in array order and returns
        /// only a status entry. Any exception, including one rethrown from the inner catch, becomes
        /// a HandleError result.
        /// </summary>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            try
            {
                Document doc = uiApp.ActiveUIDocument.Document;
                // Get the schedule view
                ViewSchedule schedule = doc.GetElement(new ElementId(m_scheduleId)) as ViewSchedule;

                // An id that does not exist and an id of an element that is not a schedule both
                // give null from the 'as' cast and end here.
                if (schedule == null)
                {
                    throw new Exception($"Invalid schedule ID: {m_scheduleId}");
                }
                ScheduleDefinition definition = schedule.Definition;
                using (Transaction trans = new Transaction(doc, "Add Schedule Filters"))
                {
                    trans.Start();
                    try
                    {
                        int filtersAdded = 0;
                        foreach (var filterField in m_filtersFields)
                        {
                            // Find the schedule field
                            ScheduleField? scheduleField = ToolsHelper.FindScheduleField(definition, filterField.fieldName);
                            // A missing field stops the loop, and the inner catch then rolls back
                            // any filters already added earlier in this same call.
                            if (scheduleField == null)
                            {
                                throw new Exception($"Schedule field '{filterField.fieldName}' not found.");
                            }
                            // Parse filter type
                            Enum.TryParse<ScheduleFilterType>(filterField.filterType, out var filterType);
                            // Create and add the filter
                            ScheduleFilter filter;
                            // The TryParse results in this loop are ignored because
                            // AddScheduleFilters already validated both strings. The numeric flag
                            // decides whether the filter compares a double or the raw text.
                            if (filterField.isNumeric)
                            {
                                double.TryParse(filterField.value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var numericValue);
                                filter = new ScheduleFilter(scheduleField.FieldId, filterType, numericValue);
                                uiApp.Application.WriteJournalComment($"Added numeric filter on field '{filterField.fieldName}': {filterType} {numericValue}", false);
                            }
                            else
                            {
                                filter = new ScheduleFilter(scheduleField.FieldId, filterType, filterField.value);
                                uiApp.Application.WriteJournalComment($"Added text filter on field '{filterField.fieldName}': {filterType} '{filterField.value}'", false);
                            }
                            definition.AddFilter(filter);
                            filtersAdded++;
                        }
                        // Commit runs only after every entry has produced a filter.
                        trans.Commit();
                        uiApp.Application.WriteJournalComment($"Added {filtersAdded} filter(s) to schedule ID {m_scheduleId}", false);
                    }
                    catch (Exception ex)
                    {
                        trans.RollBack();
                        // The wrap prefixes the message, so a bad field surfaces as "An error
                        // occurred: Failed to add schedule filters: Schedule field 'X' not
                        // found.".
                        throw new Exception($"Failed to add schedule filters: {ex.Message}");
                    }
                    return new Dictionary<string, object>
                    {
                        { "status", "Success" }
                    };
                }
            }
            catch (Exception ex)
            {
                return HandleError($"An error occurred: {ex.Message}");
            }
        }
    }
}
