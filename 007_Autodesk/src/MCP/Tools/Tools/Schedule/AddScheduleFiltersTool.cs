/*
 * Adds filter rules to an existing Revit schedule from an MCP tool call. AddScheduleFilters checks
 * the request, stores the schedule id and filter inputs in fields and returns through
 * ProcessRequest; Execute reads those fields, so they must be set first. Execute adds every filter
 * inside one transaction and picks a numeric, element-id or text ScheduleFilter for each input.
 * For a non-blank Equal or NotEqual value, it tries to turn the value into an element id in three
 * stages: a raw numeric id, then the ids stored in the scheduled elements' parameter, then a name
 * lookup among levels, phases, materials, worksets or views, chosen by the parameter's data type.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using Autodesk.Revit.UI;
using Autodesk.Revit.DB;
using ModelContextProtocol.Server;
using ModelContextProtocol;
using Autodesk.MCP.Tools.Models;
using Autodesk.MCP.Tools.Properties;

namespace Autodesk.MCP.Tools.Tools.Schedule
{
    [McpServerToolType, RevitMCPTool(ForPrivateServer = true)]
    public class AddScheduleFiltersTool: ToolBase
    {
        /// <summary>
        /// Schedule element id and filter inputs captured by AddScheduleFilters for Execute to
        /// read; they hold the values of the most recent call.
        /// </summary>
        private long m_scheduleId;
        private ScheduleFilterInput[] m_filterFields;

        public override string ToolName => "add_schedule_filters";

        [McpServerTool(Name = "add_schedule_filters", Title = "Add Schedule Filters", ReadOnly = false), Description("Adds filters to an existing schedule. Example of a simple prompt to call the tool: Change the room schedule with Id 10021 to show only rooms with Area greater than 20 square feet and less than 200 square feet.")]
        public Dictionary<string, object> AddScheduleFilters(
            [Description("Id of the schedule to add filters to.")]
            long scheduleId,
            [Description("Filter configurations. filterType inside needs to be one of the values: 'Equal', 'NotEqual', 'Contains', 'NotContains', 'GreaterThan', 'LessThan', 'GreaterThanOrEqual', 'LessThanOrEqual', 'BeginsWith', 'EndsWith', 'HasNoValue', 'HasValue'.")]
            ScheduleFilterInput[] filterFields)
        {
            // Validate inputs
            if (filterFields == null || filterFields.Length == 0)
            {
                // A missing or empty array is rejected before any Revit work starts, so Execute
                // never runs with nothing to add.
                throw new McpException("No filters to apply.");
            }

            // Validate filter types
            foreach (var f in filterFields)
            {
                if (string.IsNullOrWhiteSpace(f.FilterType))
                {
                    throw new McpException($"Argument exception for filter on field '{f.FieldName}': Filter type cannot be empty.");
                }

                // Enum.TryParse without the ignoreCase flag is case-sensitive, so 'greaterthan' is
                // rejected here; the parsed value is thrown away and parsed again in Execute.
                if (!Enum.TryParse<ScheduleFilterType>(f.FilterType, out _))
                {
                    throw new McpException($"Argument exception for 'filterType': Unknown filter type '{f.FilterType}'. Valid values are: 'Equal', 'NotEqual', 'Contains', 'NotContains', 'GreaterThan', 'LessThan', 'GreaterThanOrEqual', 'LessThanOrEqual', 'BeginsWith', 'EndsWith', 'HasNoValue', 'HasValue'.");
                }

                // Validate numeric values
                if (f.IsNumeric && !double.TryParse(f.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out _))
                {
                    // Invariant culture with thousands separators allowed means '1,200.5' parses
                    // as 1200.5 while '1.200,5' fails; Execute repeats this exact parse, so a
                    // value that passes here gives the same number there.
                    throw new McpException($"Argument exception for 'value': Invalid numeric value '{f.Value}' for field '{f.FieldName}'.");
                }
            }

            // The inputs are stored only after every filter has passed validation, so a rejected
            // request leaves the previous values untouched.
            m_scheduleId = scheduleId;
            m_filterFields = filterFields;

            // External call
            return ProcessRequest();
        }

        public override Dictionary<string, object> Execute(UIApplication uiApp)
        {
            var doc = uiApp.ActiveUIDocument.Document;

            // The id must name a ViewSchedule in the active document; a missing element and an
            // element of another kind give the same error.
            if (doc.GetElement(new ElementId(m_scheduleId)) is not ViewSchedule schedule)
            {
                throw new McpException($"The schedule Id {m_scheduleId} is invalid.");
            }

            var definition = schedule.Definition;

            // One transaction covers all filters, so a failure on any input lets the rollback in
            // the catch remove the filters already added in this call.
            using var t = new Transaction(doc, Properties.Resources.Transaction_AddScheduleFilters);
            t.Start();

            try
            {
                var filterCount = 0;

                foreach (var filterField in m_filterFields)
                {
                    var scheduleField = ToolsHelper.FindScheduleField(definition, filterField.FieldName);
                    if (scheduleField == null)
                    {
                        throw new Exception($"Schedule field '{filterField.FieldName}' not found.");
                    }

                    // Validation has already accepted this string, so the parse succeeds and its
                    // result is not checked.
                    Enum.TryParse<ScheduleFilterType>(filterField.FilterType, out var scheduleFilterType);

                    ScheduleFilter filter;
                    if (filterField.IsNumeric)
                    {
                        // Parse the numeric value before adding the filter.
                        double.TryParse(filterField.Value, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out var numericValue);
                        // The double parse mirrors the validation in AddScheduleFilters, so
                        // numericValue is the validated number rather than the default 0.
                        filter = new ScheduleFilter(scheduleField.FieldId, scheduleFilterType, numericValue);
                        uiApp.Application.WriteJournalComment($"Added numeric filter on field '{filterField.FieldName}': {scheduleFilterType} {numericValue}", false);
                    }
                    else if (ShouldTryElementIdFilter(scheduleFilterType, filterField.Value))
                    {
                        // A resolved id produces an element-id filter instead of comparing the
                        // field's display text.
                        if (TryResolveElementIdFromValue(doc, schedule, scheduleField, filterField.Value, out var resolvedElementId, out var suggestions))
                        {
                            filter = new ScheduleFilter(scheduleField.FieldId, scheduleFilterType, resolvedElementId);
                            uiApp.Application.WriteJournalComment($"Added elementId filter on field '{filterField.FieldName}': {scheduleFilterType} {resolvedElementId.Value}", false);
                        }
                        else if (suggestions.Count > 0)
                        {
                            // A miss that still produced suggestions means the field holds element
                            // ids in this schedule's elements. Instead of adding a text filter
                            // that could never match, the request stops and lists up to 25 known
                            // values. The catch below adds a prefix to this message.
                            throw new McpException($"Value '{filterField.Value}' not found for field '{filterField.FieldName}'. Available values: {string.Join(", ", suggestions)}");
                        }
                        else
                        {
                            // With no match and no suggestions, the value is used as plain text,
                            // e.g. Equal 'Kitchen' on a text field.
                            filter = new ScheduleFilter(scheduleField.FieldId, scheduleFilterType, filterField.Value);
                            uiApp.Application.WriteJournalComment($"Added text filter on field '{filterField.FieldName}': {scheduleFilterType} '{filterField.Value}'", false);
                        }
                    }
                    else
                    {
                        filter = new ScheduleFilter(scheduleField.FieldId, scheduleFilterType, filterField.Value);
                        uiApp.Application.WriteJournalComment($"Added text filter on field '{filterField.FieldName}': {scheduleFilterType} '{filterField.Value}'", false);
                    }

                    definition.AddFilter(filter);
                    filterCount++;
                }

                t.Commit();

                uiApp.Application.WriteJournalComment($"Added {filterCount} filter(s) to schedule Id {m_scheduleId}", false);
            }
            catch (Exception ex)
            {
                // Any exception, including the McpException about unmatched values, rolls back the
                // whole batch and is rethrown with a prefixed message, so the schedule is left
                // without any of this call's filters.
                t.RollBack();
                throw new McpException("Failed to add schedule filters: " + ex.Message);
            }

            // Success is reported only after commit, and the result carries no per-filter details.
            return new Dictionary<string, object>
            {
                { "status", "Success" }
            };
        }

        /// <summary>
        /// Only equality tests compare element ids, so operators such as Contains or GreaterThan
        /// keep the raw string, and blank values always stay text.
        /// </summary>
        private static bool ShouldTryElementIdFilter(ScheduleFilterType filterType, string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return false;
            }
            return filterType == ScheduleFilterType.Equal || filterType == ScheduleFilterType.NotEqual;
        }

        /// <summary>
        /// Finds the parameter behind a schedule field by reading it from one sample element of the
        /// scheduled category. It returns false when the field has no parameter id, when the
        /// schedule has no single category, when the category has no elements, or when the sample
        /// lacks the parameter. The sample is the first element the collector yields, and element
        /// types are not excluded.
        /// </summary>
        private static bool TryGetFieldParameter(
            Document doc,
            ViewSchedule schedule,
            ScheduleField scheduleField,
            out Parameter parameter)
        {
            parameter = null;

            var schedulableField = scheduleField.GetSchedulableField();
            if (schedulableField == null)
            {
                return false;
            }

            var parameterId = schedulableField.ParameterId;
            if (parameterId == ElementId.InvalidElementId)
            {
                return false;
            }

            var scheduledCategoryId = schedule.Definition.CategoryId;
            if (scheduledCategoryId == ElementId.InvalidElementId)
            {
                return false;
            }

            var sampleElement = new FilteredElementCollector(doc)
                .OfCategoryId(scheduledCategoryId)
                .FirstOrDefault();
            if (sampleElement != null)
            {
                parameter = GetElementParameterById(sampleElement, parameterId);
            }

            return parameter != null;
        }

        /// <summary>
        /// Tries three stages in order to turn a filter value into an element id and stops at the
        /// first success. The suggestions list comes only from the second stage and is returned
        /// even when all stages fail, which lets Execute list choices.
        /// </summary>
        private static bool TryResolveElementIdFromValue(
            Document doc,
            ViewSchedule schedule,
            ScheduleField scheduleField,
            string value,
            out ElementId elementId,
            out List<string> suggestions)
        {
            elementId = ElementId.InvalidElementId;
            suggestions = new List<string>();

            // Any number that is the id of some existing element is accepted, even if that element
            // is unrelated to the field, unless the field is known not to hold an element id.
            if (long.TryParse(value, out var numericId) &&
                !(TryGetFieldParameter(doc, schedule, scheduleField, out var idParameter) && idParameter.StorageType != StorageType.ElementId))
            {
                // Example: the value '311' on a Level field, with element 311 in the document,
                // resolves here at once. If the sampled parameter stores a double, this stage is
                // skipped; if no sample parameter is found, the number is still tried.
                var candidateId = new ElementId(numericId);
                if (doc.GetElement(candidateId) != null)
                {
                    elementId = candidateId;
                    return true;
                }
            }

            // The second stage compares the value with the ids and display texts stored in the
            // field's parameter on scheduled elements, and it collects suggestions on a miss.
            if (TryResolveElementIdFromScheduleFieldParameter(doc, schedule, scheduleField, value, out var scheduleFieldElementId, out suggestions))
            {
                elementId = scheduleFieldElementId;
                return true;
            }

            // The third stage needs the parameter's definition to learn which kind of element to
            // search by name.
            if (TryGetFieldParameter(doc, schedule, scheduleField, out var fieldParameter))
            {
                try
                {
                    // An exception from the definition or from the resolvers is swallowed and
                    // counts as no match, so the method falls through to false.
                    var dataType = fieldParameter.Definition?.GetDataType();
                    if (TryResolveElementIdByDataType(doc, dataType, value, out var dataTypeElementId))
                    {
                        elementId = dataTypeElementId;
                        return true;
                    }
                }
                catch
                {
                    // Field parameter may not support definition data-type in this context.
                }
            }

            return false;
        }

        /// <summary>
        /// Returns null for a null element or an invalid id. Negative ids are cast to
        /// BuiltInParameter and fetched directly, while other ids need a linear scan of
        /// element.Parameters comparing each parameter's Id.
        /// </summary>
        private static Parameter GetElementParameterById(Element element, ElementId parameterId)
        {
            if (element == null || parameterId == ElementId.InvalidElementId)
            {
                return null;
            }

            // Negative ids are built-in parameter ids
            if (parameterId.Value < 0)
            {
                return element.get_Parameter((BuiltInParameter)parameterId.Value);
            }

            foreach (Parameter parameter in element.Parameters)
            {
                if (parameter?.Id == parameterId)
                {
                    return parameter;
                }
            }

            return null;
        }

        /// <summary>
        /// Scans instances of the scheduled category, counting only parameters stored as ElementId
        /// that hold a valid id. The value matches when it parses as that id or equals the display
        /// text ignoring case. Candidates that do not match become suggestions of the form 'Name
        /// (Id: n)', deduplicated ignoring case and capped at maxSuggestions.
        /// </summary>
        private static bool TryResolveElementIdFromScheduleFieldParameter(
            Document doc,
            ViewSchedule schedule,
            ScheduleField scheduleField,
            string value,
            out ElementId listMatch,
            out List<string> suggestions,
            int maxSuggestions = 25)
        {
            listMatch = ElementId.InvalidElementId;
            suggestions = new List<string>();

            var schedulableField = scheduleField.GetSchedulableField();
            if (schedulableField == null)
            {
                return false;
            }

            var parameterId = schedulableField.ParameterId;
            if (parameterId == ElementId.InvalidElementId)
            {
                return false;
            }

            var scheduledCategoryId = schedule.Definition.CategoryId;
            if (scheduledCategoryId == ElementId.InvalidElementId)
            {
                return false;
            }

            // The scan stops after 500 elements, so a value used only by later elements is neither
            // matched nor suggested.
            const int maxElementsToScan = 500;
            var scanned = 0;
            var suggestionSet = new HashSet<string>(StringComparer.OrdinalIgnoreCase);
            var parsedValue = 0L;
            var valueIsLong = !string.IsNullOrWhiteSpace(value) && long.TryParse(value, out parsedValue);

            var collector = new FilteredElementCollector(doc)
                .OfCategoryId(scheduledCategoryId)
                .WhereElementIsNotElementType();

            foreach (var element in collector)
            {
                // scanned is compared before it is incremented: elements 1 to 500 see 0 to 499 and
                // pass, and the 501st breaks. Skipped elements still count toward the limit.
                if (scanned++ >= maxElementsToScan)
                {
                    break;
                }

                var parameter = GetElementParameterById(element, parameterId);
                if (parameter == null || parameter.StorageType != StorageType.ElementId)
                {
                    continue;
                }

                var candidateId = parameter.AsElementId();
                if (candidateId == ElementId.InvalidElementId)
                {
                    continue;
                }

                // Display text prefers the parameter's formatted value. If that is blank, it uses
                // the referenced element's name, and if no element has that id, a workset name
                // with the same number.
                var displayValue = parameter.AsValueString();
                if (string.IsNullOrWhiteSpace(displayValue))
                {
                    var referenced = doc.GetElement(candidateId);
                    if (referenced != null)
                    {
                        displayValue = referenced.Name;
                    }
                    else if (TryGetWorksetNameById(doc, candidateId, out var worksetName))
                    {
                        displayValue = worksetName;
                    }
                }

                // For each element the id test runs before the name test, and the first element
                // that satisfies either one returns.
                if (valueIsLong && candidateId.Value == parsedValue)
                {
                    listMatch = candidateId;
                    return true;
                }

                if (!string.IsNullOrWhiteSpace(displayValue) &&
                    displayValue.Equals(value, StringComparison.OrdinalIgnoreCase))
                {
                    listMatch = candidateId;
                    return true;
                }

                if (suggestions.Count < maxSuggestions)
                {
                    // A blank display value gives ' (Id: 42)', which TrimStart turns into '(Id:
                    // 42)'.
                    var suggestion = $"{displayValue} (Id: {candidateId.Value})".TrimStart();
                    if (suggestionSet.Add(suggestion))
                    {
                        suggestions.Add(suggestion);
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Reads a workset name from a number carried in an ElementId. It returns false for a
        /// non-workshared document, for any exception from the int cast or the table lookup, for a
        /// missing workset and for a blank name.
        /// </summary>
        private static bool TryGetWorksetNameById(Document doc, ElementId worksetElementId, out string worksetName)
        {
            worksetName = null;

            if (!doc.IsWorkshared)
            {
                return false;
            }

            try
            {
                var worksetId = new WorksetId((int)worksetElementId.Value);
                var workset = doc.GetWorksetTable().GetWorkset(worksetId);
                if (workset == null)
                {
                    return false;
                }

                worksetName = workset.Name;
                return !string.IsNullOrWhiteSpace(worksetName);
            }
            catch
            {
                return false;
            }
        }

        /// <summary>
        /// Chooses a name resolver by looking for a substring in the data type's TypeId, checked in
        /// the order level, phase, material, workset, view. The first substring found wins, and a
        /// TypeId containing none of them returns false.
        /// </summary>
        private static bool TryResolveElementIdByDataType(Document doc, ForgeTypeId dataType, string value, out ElementId elementId)
        {
            elementId = ElementId.InvalidElementId;

            if (dataType == null)
            {
                return false;
            }

            var typeId = dataType.TypeId ?? string.Empty;
            if (string.IsNullOrEmpty(typeId))
            {
                return false;
            }

            if (typeId.IndexOf("level", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return TryResolveLevelIdByName(doc, value, out elementId);
            }
            if (typeId.IndexOf("phase", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return TryResolvePhaseIdByName(doc, value, out elementId);
            }
            if (typeId.IndexOf("material", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return TryResolveMaterialIdByName(doc, value, out elementId);
            }
            if (typeId.IndexOf("workset", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return TryResolveWorksetIdByName(doc, value, out elementId);
            }
            if (typeId.IndexOf("view", StringComparison.OrdinalIgnoreCase) >= 0)
            {
                return TryResolveViewIdByName(doc, value, out elementId);
            }

            return false;
        }

        /// <summary>
        /// Returns the first level whose name equals the value ignoring case; when names repeat,
        /// the collector's order decides.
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

        /// <summary>
        /// Uses the same case-insensitive first match as for levels, but over doc.Phases.
        /// </summary>
        private static bool TryResolvePhaseIdByName(Document doc, string value, out ElementId phaseId)
        {
            phaseId = ElementId.InvalidElementId;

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

        /// <summary>
        /// Only user worksets in a workshared document are searched. The integer WorksetId is
        /// carried as an ElementId, the reverse of the cast in TryGetWorksetNameById.
        /// </summary>
        private static bool TryResolveWorksetIdByName(Document doc, string value, out ElementId worksetId)
        {
            worksetId = ElementId.InvalidElementId;

            if (!doc.IsWorkshared)
            {
                return false;
            }

            var workset = new FilteredWorksetCollector(doc)
                .OfKind(WorksetKind.UserWorkset)
                .FirstOrDefault(workset => workset != null && workset.Name.Equals(value, StringComparison.OrdinalIgnoreCase));

            if (workset != null)
            {
                worksetId = new ElementId((long)workset.Id.IntegerValue);
                return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the first view whose name equals the value ignoring case.
        /// </summary>
        private static bool TryResolveViewIdByName(Document doc, string value, out ElementId viewId)
        {
            viewId = ElementId.InvalidElementId;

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
