/*
 * Adds filters to, or removes filters from, an existing Revit schedule on behalf of an MCP client.
 * ModifyScheduleFilters checks that the arguments fit the chosen operation and copies them into
 * instance fields, because Execute receives only the UI application and reads the request from
 * those fields. Execute looks up the schedule and sends the work to ExecuteAdd or ExecuteRemove,
 * and each runs inside a single transaction that is rolled back on any failure. When adding an
 * Equal or NotEqual filter with a value, the value is first tried as an element id, then as an
 * element-id parameter value found on sample elements of the schedule's category, then as a level,
 * phase, material, workset or view name. If none of these match, the filter falls back to plain
 * text.
 */
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.MCP.Tools.Properties;
using Autodesk.Revit.DB;
using Autodesk.Revit.UI;
using ModelContextProtocol;
using ModelContextProtocol.Server;
using System.ComponentModel;
using Autodesk.MCP.Tools.Models;

namespace Autodesk.MCP.Tools.Tools.Schedule
{
    /// <summary>
    /// Tool to add or remove filters on a Revit schedule based on user requirements.
    /// </summary>
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class ModifyScheduleFiltersTool : ToolBase
    {
        /// <summary>
        /// Request state set by ModifyScheduleFilters just before ProcessRequest and read later by
        /// Execute; the arrays are never null, so the loops that read them need no null checks.
        /// </summary>
        long m_scheduleId;
        ScheduleFilterInput[] m_filterFields = Array.Empty<ScheduleFilterInput>();
        ScheduleModificationOperation m_operation;
        bool m_removeAll;
        ScheduleFieldTarget[] m_targets = Array.Empty<ScheduleFieldTarget>();

        /// <summary>
        /// Gets the tool name.
        /// </summary>
        public override string ToolName
        {
            get => "modify_schedule_filters";
        }

        /// <summary>
        /// The Description text is what the MCP client sees: it tells the client when to look up
        /// filter indexes first and that a removal must be confirmed before the call.
        /// </summary>
        [McpServerTool(Name = "modify_schedule_filters", Title = "Modify Schedule Filters", ReadOnly = false), Description(@"Adds or removes filters on an existing schedule. When operation='Add': supply 'filterFields' with the filters to add. When operation='Remove': supply either 'removeAll'=true to drop every filter, or 'targets' to remove specific entries by fieldName or by index. Note 1: When the user refers to a specific filter — by field name or by order, or when a field has multiple filters — call get_schedule_definition first to look up that entry's index, then pass it via 'targets' to address the filter unambiguously. Note 2: When operation is 'Remove': before calling this tool, prompt the user for explicit confirmation that they actually want to proceed with the removal, then wait for that confirmation. If you don't get the confirmation, do not call this tool. Example of a simple prompt to call the tool (add): Change the room schedule with Id 10021 to show only rooms with Area greater than 20 square feet and less than 200 square feet. Example of a simple prompt to call the tool (remove, after getting the user's confirmation): Remove all filters from the schedule with Id 10021.")]
        public Dictionary<string, object> ModifyScheduleFilters(
            [Description("Id of the schedule to modify filters on.")] long scheduleId,
            [Description("Operation to perform: add new filters or remove existing ones.")] ScheduleModificationOperation operation,
            [Description("Filters to add. Required when operation='Add'; must be omitted when operation='Remove'.")] ScheduleFilterInput[]? filterFields = null,
            [Description("Set to true to remove every filter from the schedule. Provide this or 'targets' when operation='Remove'; must be omitted when operation='Add'. Mutually exclusive with 'targets'.")] bool removeAll = false,
            [Description("Specific filters to remove, each addressed by fieldName or by index. Provide this or 'removeAll'=true when operation='Remove'; must be omitted when operation='Add'. Mutually exclusive with 'removeAll'.")] ScheduleFieldTarget[]? targets = null)
        {
            // validate exist arguments
            if (operation == ScheduleModificationOperation.Add)
            {
                // For Add, at least one filter is required, and the remove-only arguments are
                // rejected so that a request never mixes the two operations.
                if (filterFields == null || filterFields.Length == 0)
                    throw new McpException("No filters to add. Provide 'filterFields' for operation='Add'.");

                if (removeAll)
                    throw new McpException("'removeAll' must not be set when operation='Add'.");

                if (targets != null && targets.Length > 0)
                    throw new McpException("'targets' must not be set when operation='Add'.");

                // Every filter is checked up front, so one bad entry rejects the whole request
                // before the document is touched.
                foreach (var filterField in filterFields)
                {
                    // The message uses FieldName, so a blank filter type can be traced to its
                    // entry.
                    if (string.IsNullOrWhiteSpace(filterField.FilterType))
                        throw new McpException($"Argument exception for filter on field '{filterField.FieldName}': Filter type cannot be empty.");

                    // Validate filter type is a known Revit ScheduleFilterType value
                    if (!Enum.TryParse<ScheduleFilterType>(filterField.FilterType, out _))
                        throw new McpException($"Argument exception for 'filterType': Unknown filter type '{filterField.FilterType}'. Valid values are: 'Equal', 'NotEqual', 'Contains', 'NotContains', 'GreaterThan', 'LessThan', 'GreaterThanOrEqual', 'LessThanOrEqual', 'BeginsWith', 'EndsWith', 'HasNoValue', 'HasValue'.");

                    // Validate numeric value defensively (in case isNumeric was set incorrectly)
                    if (filterField.IsNumeric && !double.TryParse(filterField.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out _))
                        throw new McpException($"Argument exception for 'value': Invalid numeric value '{filterField.Value}' for field '{filterField.FieldName}'.");
                }
            }
            else
            {
                // Any other operation follows the remove path, which matches the default arm in
                // Execute.
                if (filterFields != null && filterFields.Length > 0)
                    throw new McpException("'filterFields' must not be set when operation='Remove'.");

                // The rules for removeAll and targets on this path are checked by the shared
                // helper.
                ScheduleToolsHelper.ValidateScheduleRemoveTargets(removeAll, targets);
            }

            m_scheduleId = scheduleId;
            m_operation = operation;
            // Null arrays become empty arrays here, so ExecuteAdd and ResolveFilterIndexesToRemove
            // can loop over them without checks.
            m_filterFields = filterFields ?? Array.Empty<ScheduleFilterInput>();
            m_removeAll = removeAll;
            m_targets = targets ?? Array.Empty<ScheduleFieldTarget>();
            return ProcessRequest();
        }

        /// <summary>
        /// Executes the tool logic.
        /// </summary>
        /// <param name="uiApp">The Revit UI application.</param>
        /// <returns>Result of the operation.</returns>
        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            // Works on the active document, so it throws if no document is open.
            Document doc = uiApp.ActiveUIDocument.Document;

            // Validate schedule exists
            if (doc.GetElement(new ElementId(m_scheduleId)) is not ViewSchedule schedule)
                throw new McpException($"The schedule Id {m_scheduleId} is invalid.");

            ScheduleDefinition scheduleDefinition = schedule.Definition;

            // Any operation other than Add is treated as a removal.
            return m_operation switch
            {
                ScheduleModificationOperation.Add => ExecuteAdd(uiApp, doc, schedule, scheduleDefinition),
                _ => ExecuteRemove(uiApp, doc, scheduleDefinition),
            };
        }

        private Dictionary<string, object> ExecuteAdd(UIApplication uiApp, Document doc, ViewSchedule schedule, ScheduleDefinition scheduleDefinition)
        {
            // All filters are added in one transaction. If the second of three field names is not
            // found, the rollback also undoes the first filter that was already added.
            using var transaction = new Transaction(doc, Properties.Resources.Transaction_AddScheduleFilters);
            transaction.Start();
            try
            {
                int addedCount = 0;

                foreach (var filterField in m_filterFields)
                {
                    // Throws a plain Exception that the catch below turns into an McpException
                    // with a "Failed to add schedule filters" prefix.
                    var scheduleField = ScheduleToolsHelper.FindScheduleField(scheduleDefinition, filterField.FieldName)
                        ?? throw new Exception($"Schedule field '{filterField.FieldName}' not found.");

                    // ModifyScheduleFilters has already shown that this parse succeeds, so the
                    // default value is not reached on that path.
                    var filterType = Enum.TryParse<ScheduleFilterType>(filterField.FilterType, out var parsed) ? parsed : default;

                    ScheduleFilter scheduleFilter;
                    // A numeric filter skips the element-id lookup completely, even for Equal or
                    // NotEqual.
                    if (filterField.IsNumeric)
                    {
                        // The result of TryParse is ignored because the same parse with the same
                        // settings was already checked during validation.
                        double.TryParse(filterField.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var numValue);
                        scheduleFilter = new ScheduleFilter(scheduleField.FieldId, filterType, numValue);
                        uiApp.Application.WriteJournalComment($"Added numeric filter on field '{filterField.FieldName}': {filterType} {numValue}", false);
                    }
                    else if (ShouldTryElementIdFilter(filterType, filterField.Value))
                    {
                        if (TryResolveElementIdFromValue(doc, schedule, scheduleField, filterField.Value, out var elementId, out var suggestions))
                        {
                            scheduleFilter = new ScheduleFilter(scheduleField.FieldId, filterType, elementId);
                            uiApp.Application.WriteJournalComment($"Added elementId filter on field '{filterField.FieldName}': {filterType} {elementId.Value}", false);
                        }
                        else
                        {
                            // When sample elements gave candidate values but none matched, the
                            // request fails with up to 25 "label (Id: n)" suggestions. This
                            // McpException is also caught below, so the change is rolled back and
                            // the message gets the failure prefix.
                            if (suggestions.Count > 0)
                            {
                                throw new McpException($"Value '{filterField.Value}' not found for field '{filterField.FieldName}'. Available values: {string.Join(", ", suggestions)}");
                            }

                            // ElementId cannot be directly parsed from user input like id or element name.
                            scheduleFilter = new ScheduleFilter(scheduleField.FieldId, filterType, filterField.Value);
                            // With no match and no suggestions, the value is kept as text.
                            uiApp.Application.WriteJournalComment($"Added text filter on field '{filterField.FieldName}': {filterType} '{filterField.Value}'", false);
                        }
                    }
                    else
                    {
                        scheduleFilter = new ScheduleFilter(scheduleField.FieldId, filterType, filterField.Value);
                        uiApp.Application.WriteJournalComment($"Added text filter on field '{filterField.FieldName}': {filterType} '{filterField.Value}'", false);
                    }

                    // Filters are added in request order, after any filters already on the
                    // schedule.
                    scheduleDefinition.AddFilter(scheduleFilter);
                    addedCount++;
                }

                transaction.Commit();
                uiApp.Application.WriteJournalComment($"Added {addedCount} filter(s) to schedule Id {m_scheduleId}", false);
            }
            catch (Exception ex)
            {
                // The rollback runs before the rethrow so that a partial addition never stays in
                // the document.
                transaction.RollBack();
                throw new McpException($"Failed to add schedule filters: {ex.Message}");
            }

            // The count reported comes from the request array; this return is only reached after
            // every entry has been added.
            return new Dictionary<string, object>
            {
                ["outcome"] = $"Added {m_filterFields.Length} filter(s) to schedule with Id {m_scheduleId}."
            };
        }

        /// <summary>
        /// Removes the filters chosen by ResolveFilterIndexesToRemove, in the descending order it
        /// returns, inside one transaction.
        /// </summary>
        private Dictionary<string, object> ExecuteRemove(UIApplication uiApp, Document doc, ScheduleDefinition scheduleDefinition)
        {
            // Resolve filter indexes outside the transaction so validation errors
            // surface before any document modification is attempted.
            var indexesToRemove = ResolveFilterIndexesToRemove(scheduleDefinition);

            using var transaction = new Transaction(doc, Properties.Resources.Transaction_RemoveScheduleFilters);
            transaction.Start();
            try
            {
                // Indexes come in descending order, so removing one never shifts an index still
                // waiting. With [2, 0], removing 2 leaves index 0 where it was, whereas removing 0
                // first would move old index 2 to 1.
                foreach (int index in indexesToRemove)
                {
                    scheduleDefinition.RemoveFilter(index);
                    uiApp.Application.WriteJournalComment($"Removed filter at index {index}", false);
                }

                transaction.Commit();
                uiApp.Application.WriteJournalComment($"Removed {indexesToRemove.Count} filter(s) from schedule Id {m_scheduleId}", false);
            }
            catch (Exception ex)
            {
                // On failure every removal already made in this call is undone.
                transaction.RollBack();
                throw new McpException($"Failed to remove schedule filters: {ex.Message}");
            }

            return new Dictionary<string, object>
            {
                ["outcome"] = $"Removed {indexesToRemove.Count} filter(s) from schedule with Id {m_scheduleId}."
            };
        }

        /// <summary>
        /// Expands the remove request into a concrete list of filter indexes to delete.
        /// <para>
        /// When <see cref="m_removeAll"/> is true, every existing filter index is returned.
        /// Otherwise each <see cref="ScheduleFieldTarget"/> entry is resolved either as an explicit index (validated against the schedule's filter count)
        /// or, when no index is provided, by looking up filters whose field name matches. If a field name matches more than one filter the call
        /// fails with a hint asking the caller to retry with an explicit index.
        /// </para>
        /// </summary>
        /// <param name="scheduleDefinition">Definition of the schedule being modified.</param>
        /// <returns>Filter indexes to remove. Indexes are returned descending so <see cref="ScheduleDefinition.RemoveFilter(int)"/> does not shift the positions of pending removals.</returns>
        private List<int> ResolveFilterIndexesToRemove(ScheduleDefinition scheduleDefinition)
        {
            // The count is read once and is used both for the remove-all list and for checking
            // explicit indexes.
            int filterCount = scheduleDefinition.GetFilterCount();

            // Remove-all ignores the targets. With 3 filters this gives [2, 1, 0].
            if (m_removeAll)
            {
                var allIndexes = new List<int>(filterCount);
                for (int i = filterCount - 1; i >= 0; i--)
                    allIndexes.Add(i);
                return allIndexes;
            }

            // The reversed comparer keeps indexes in descending order, and the set drops
            // duplicates. Targets with index 0, index 2 and index 0 again give [2, 0].
            var resolvedIndexes = new SortedSet<int>(Comparer<int>.Create((a, b) => b.CompareTo(a)));
            foreach (var target in m_targets)
            {
                // An explicit index takes priority, so a target's fieldName is only used when it
                // has no index.
                if (target.Index.HasValue)
                {
                    int index = target.Index.Value;
                    if (index < 0 || index >= filterCount)
                        throw new McpException($"Filter index {index} is out of range. Schedule has {filterCount} filter(s).");

                    resolvedIndexes.Add(index);
                    continue;
                }

                // A name must match exactly one filter: zero matches and several matches both
                // fail, because guessing between filters could remove the wrong one.
                var matchingIndexes = FindFilterIndexesByFieldName(scheduleDefinition, target.FieldName);
                if (matchingIndexes.Count == 0)
                    throw new McpException($"No filter found for field '{target.FieldName}'.");

                if (matchingIndexes.Count > 1)
                    throw new McpException($"Multiple filters found for field '{target.FieldName}' at indexes [{string.Join(", ", matchingIndexes)}]. Pass 'index' to disambiguate.");

                resolvedIndexes.Add(matchingIndexes[0]);
            }

            return resolvedIndexes.ToList();
        }

        /// <summary>
        /// Returns every filter index in the schedule whose referenced field name matches <paramref name="fieldName"/> (case-insensitive).
        /// </summary>
        private static List<int> FindFilterIndexesByFieldName(ScheduleDefinition scheduleDefinition, string fieldName)
        {
            // Scans every filter in ascending order and compares the name of the field that filter
            // references.
            var matchingIndexes = new List<int>();
            int filterCount = scheduleDefinition.GetFilterCount();

            for (int i = 0; i < filterCount; i++)
            {
                var filter = scheduleDefinition.GetFilter(i);
                // Filters whose field cannot be found in the definition are skipped and never
                // match.
                var field = scheduleDefinition.GetField(filter.FieldId);
                if (field == null)
                    continue;

                // The comparison ignores case, so "area" matches a field named "Area".
                if (string.Equals(field.GetName(), fieldName, StringComparison.OrdinalIgnoreCase))
                {
                    matchingIndexes.Add(i);
                }
            }

            return matchingIndexes;
        }

        /// <summary>
        /// Decides whether a non-numeric add should try an element-id filter before plain text.
        /// </summary>
        private static bool ShouldTryElementIdFilter(ScheduleFilterType filterType, string value)
        {
            if (string.IsNullOrWhiteSpace(value))
                return false;

            return filterType == ScheduleFilterType.Equal || filterType == ScheduleFilterType.NotEqual;
        }

        /// <summary>
        /// Finds the field's parameter on the first element of the schedule's category, so the
        /// caller can read its storage type and data type. It returns false when the field has no
        /// parameter, the schedule has no category, the category has no elements, or that element
        /// lacks the parameter.
        /// </summary>
        private static bool TryGetFieldParameter(Document doc, ViewSchedule schedule, ScheduleField scheduleField, out Parameter? parameter)
        {
            parameter = null;

            var schedulableField = scheduleField.GetSchedulableField();
            if (schedulableField == null)
                return false;

            var parameterId = schedulableField.ParameterId;
            if (parameterId == ElementId.InvalidElementId)
                return false;

            var categoryId = schedule.Definition.CategoryId;
            if (categoryId == ElementId.InvalidElementId)
                return false;

            // Without WhereElementIsNotElementType, the first element found may be a type element.
            var sampleElement = new FilteredElementCollector(doc)
                .OfCategoryId(categoryId)
                .FirstOrDefault();

            if (sampleElement != null)
            {
                parameter = GetElementParameterById(sampleElement, parameterId);
            }

            return parameter != null;
        }

        /// <summary>
        /// Tries three strategies in order and stops at the first success. Suggestions come only
        /// from the second strategy; they stay empty when the first one succeeds.
        /// </summary>
        private static bool TryResolveElementIdFromValue(Document doc, ViewSchedule schedule, ScheduleField scheduleField, string value, out ElementId elementId, out List<string> suggestions)
        {
            elementId = ElementId.InvalidElementId;
            suggestions = new List<string>();

            // A numeric value is first taken as a raw element id if an element with that id exists
            // in the document, unless the field is known not to hold element ids.
            if (long.TryParse(value, out var numericValue)
                && !(TryGetFieldParameter(doc, schedule, scheduleField, out var idParameter)
                     && idParameter?.StorageType != StorageType.ElementId))
            {
                var directId = new ElementId(numericValue);
                if (doc.GetElement(directId) != null)
                {
                    elementId = directId;
                    return true;
                }
            }

            // Matches the value against element-id parameter values found on elements of the
            // schedule's category; this also fills the suggestions for the caller.
            if (TryResolveElementIdFromScheduleFieldParameter(doc, schedule, scheduleField, value, out var scheduleFieldMatch, out suggestions))
            {
                elementId = scheduleFieldMatch;
                return true;
            }

            // Last resort: the parameter's data type decides which kind of named element to search
            // for.
            if (TryGetFieldParameter(doc, schedule, scheduleField, out var parameter) && parameter != null)
            {
                try
                {
                    // GetDataType is inside the try, and any exception from the lookup counts as
                    // no match.
                    var dataType = parameter.Definition?.GetDataType();
                    if (dataType != null && TryResolveElementIdByDataType(doc, dataType, value, out var typedValueId))
                    {
                        elementId = typedValueId;
                        return true;
                    }
                }
                catch
                {
                    // Ignore lookup failures.
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null for a null element or an invalid id.
        /// </summary>
        private static Parameter? GetElementParameterById(Element element, ElementId parameterId)
        {
            if (element == null || parameterId == ElementId.InvalidElementId)
                return null;

            // Negative parameter ids are read as BuiltInParameter values and fetched directly.
            // Other ids are found by scanning every parameter on the element and comparing its Id.
            if (parameterId.Value < 0)
            {
                var builtInParam = (BuiltInParameter)parameterId.Value;
                return element.get_Parameter(builtInParam);
            }

            foreach (Parameter param in element.Parameters)
            {
                if (param != null && param.Id == parameterId)
                    return param;
            }

            return null;
        }

        /// <summary>
        /// Checks up to 500 non-type elements of the schedule's category. For each one it reads the
        /// field's parameter when that parameter is stored as an ElementId, builds a display label,
        /// and compares the value by id and then by label. Values that do not match are kept as
        /// suggestions.
        /// </summary>
        private static bool TryResolveElementIdFromScheduleFieldParameter(
            Document doc,
            ViewSchedule schedule,
            ScheduleField scheduleField,
            string? value,
            out ElementId listMatch,
            out List<string> suggestions,
            int maxSuggestions = 25)
        {
            listMatch = ElementId.InvalidElementId;
            suggestions = new List<string>();

            var schedulableField = scheduleField.GetSchedulableField();
            if (schedulableField == null)
                return false;

            var parameterId = schedulableField.ParameterId;
            if (parameterId == ElementId.InvalidElementId)
                return false;

            var categoryId = schedule.Definition.CategoryId;
            if (categoryId == ElementId.InvalidElementId)
                return false;

            long requestedNumeric = 0;
            // A blank value is never read as a number, so it can only match by label.
            bool parsedNumeric = !string.IsNullOrWhiteSpace(value) && long.TryParse(value, out requestedNumeric);

            int sampleCount = 0;
            const int maxSampleElements = 500;

            var collector = new FilteredElementCollector(doc)
                .OfCategoryId(categoryId)
                .WhereElementIsNotElementType();

            HashSet<string> addedSuggestions = new HashSet<string>(StringComparer.OrdinalIgnoreCase);

            foreach (var element in collector)
            {
                // The post-increment lets elements 0 to 499 through and stops at the 501st, so
                // large models are never scanned in full.
                if (sampleCount++ >= maxSampleElements)
                    break;

                var parameter = GetElementParameterById(element, parameterId);
                if (parameter == null || parameter.StorageType != StorageType.ElementId)
                    continue;

                // Parameters that hold the invalid id carry no usable value, so they give neither
                // a match nor a suggestion.
                var meaningful = parameter.AsElementId();
                if (meaningful == ElementId.InvalidElementId)
                    continue;

                // For workset-backed fields, parameter value string is often empty.
                // Resolve display name via workset table as a robust fallback.
                string? label = parameter.AsValueString();
                if (string.IsNullOrWhiteSpace(label))
                {
                    // When the value string is blank, the label falls back to the referenced
                    // element's name, or else to a workset name for that id.
                    var target = doc.GetElement(meaningful);
                    if (target != null)
                    {
                        label = target.Name;
                    }
                    else if (TryGetWorksetNameById(doc, meaningful, out var worksetName))
                    {
                        label = worksetName ?? string.Empty;
                    }
                }

                // The numeric comparison comes before the label, so "5" matches the element whose
                // id is 5 even if some label reads "5".
                if (parsedNumeric && meaningful.Value == requestedNumeric)
                {
                    listMatch = meaningful;
                    return true;
                }

                if (!string.IsNullOrWhiteSpace(label) && label.Equals(value, StringComparison.OrdinalIgnoreCase))
                {
                    listMatch = meaningful;
                    return true;
                }

                if (suggestions.Count < maxSuggestions)
                {
                    // TrimStart removes the leading space when the label is empty, so " (Id: 12)"
                    // becomes "(Id: 12)".
                    string suggestion = $"{label} (Id: {meaningful.Value})".TrimStart();
                    // The case-insensitive set drops repeated labels, because many elements often
                    // share the same referenced value.
                    if (addedSuggestions.Add(suggestion))
                        suggestions.Add(suggestion);
                }
            }

            return false;
        }

        /// <summary>
        /// Reads an ElementId value as a workset id and returns that workset's name; it only works
        /// in a workshared document.
        /// </summary>
        private static bool TryGetWorksetNameById(Document doc, ElementId worksetElementId, out string worksetName)
        {
            worksetName = null!;

            if (!doc.IsWorkshared)
                return false;

            try
            {
                // The checked cast throws for values outside the int range, and the catch below
                // turns that into false.
                var worksetId = new WorksetId(checked((int)worksetElementId.Value));
                var worksetTable = doc.GetWorksetTable();
                var workset = worksetTable.GetWorkset(worksetId);
                if (workset == null)
                    return false;

                worksetName = workset.Name;
                // A blank workset name counts as a failure, so the caller's label stays blank.
                return !string.IsNullOrWhiteSpace(worksetName);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Picks a name lookup from substrings of the data type's TypeId, ignoring case. The checks
        /// run in the order level, phase, material, workset, view, and the first substring found
        /// decides the lookup.
        /// </summary>
        private static bool TryResolveElementIdByDataType(Document doc, ForgeTypeId dataType, string value, out ElementId elementId)
        {
            elementId = ElementId.InvalidElementId;

            if (dataType == null)
                return false;

            var dataTypeId = dataType.TypeId ?? string.Empty;
            if (string.IsNullOrEmpty(dataTypeId))
                return false;

            if (dataTypeId.IndexOf("level", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return TryResolveLevelIdByName(doc, value, out elementId);
            }

            if (dataTypeId.IndexOf("phase", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return TryResolvePhaseIdByName(doc, value, out elementId);
            }

            if (dataTypeId.IndexOf("material", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return TryResolveMaterialIdByName(doc, value, out elementId);
            }

            if (dataTypeId.IndexOf("workset", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return TryResolveWorksetIdByName(doc, value, out elementId);
            }

            if (dataTypeId.IndexOf("view", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return TryResolveViewIdByName(doc, value, out elementId);
            }

            return false;
        }

        /// <summary>
        /// Returns the first level whose name equals the value, ignoring case.
        /// </summary>
        private static bool TryResolveLevelIdByName(Document doc, string value, out ElementId levelId)
        {
            levelId = ElementId.InvalidElementId;

            var level = new FilteredElementCollector(doc)
                .OfClass(typeof(Level))
                .Cast<Level>()
                .FirstOrDefault(level => level != null && level.Name.Equals(value, StringComparison.OrdinalIgnoreCase));

            if (level != null)
            {
                levelId = level.Id;
                return true;
            }

            return false;
        }

        private static bool TryResolvePhaseIdByName(Document doc, string value, out ElementId phaseId)
        {
            phaseId = ElementId.InvalidElementId;

            // Phases come from the document's phase list rather than a collector, and the first
            // name match wins.
            var phase = doc.Phases
                .Cast<Phase>()
                .FirstOrDefault(phase => phase != null && phase.Name.Equals(value, StringComparison.OrdinalIgnoreCase));

            if (phase != null)
            {
                phaseId = phase.Id;
                return true;
            }

            return false;
        }

        private static bool TryResolveMaterialIdByName(Document doc, string value, out ElementId materialId)
        {
            materialId = ElementId.InvalidElementId;

            // The first material found whose name matches, ignoring case, is used.
            var material = new FilteredElementCollector(doc)
                .OfClass(typeof(Material))
                .Cast<Material>()
                .FirstOrDefault(material => material != null && material.Name.Equals(value, StringComparison.OrdinalIgnoreCase));

            if (material != null)
            {
                materialId = material.Id;
                return true;
            }

            return false;
        }

        private static bool TryResolveWorksetIdByName(Document doc, string value, out ElementId worksetId)
        {
            worksetId = ElementId.InvalidElementId;

            // Worksets exist only in workshared documents, so any other document never matches.
            if (!doc.IsWorkshared)
                return false;

            // Only user worksets are searched.
            var workset = new FilteredWorksetCollector(doc)
                .OfKind(WorksetKind.UserWorkset)
                .FirstOrDefault(workset => workset != null && workset.Name.Equals(value, StringComparison.OrdinalIgnoreCase));

            if (workset != null)
            {
                // The workset's integer id is carried as an ElementId, the same form that
                // TryGetWorksetNameById reads back.
                worksetId = new ElementId((long)workset.Id.IntegerValue);
                return true;
            }

            return false;
        }

        private static bool TryResolveViewIdByName(Document doc, string value, out ElementId viewId)
        {
            viewId = ElementId.InvalidElementId;

            // Matches any View by name, ignoring case; if several views share a name, the first
            // one the collector returns is used.
            var view = new FilteredElementCollector(doc)
                .OfClass(typeof(View))
                .Cast<View>()
                .FirstOrDefault(view => view != null && view.Name.Equals(value, StringComparison.OrdinalIgnoreCase));

            if (view != null)
            {
                viewId = view.Id;
                return true;
            }

            return false;
        }
    }
}
