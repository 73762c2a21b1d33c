/*
 * Holds the editable state of one numbering template row. The constructor takes the settings and,
 * when a format is given, the format values and formatting parameters. The object-typed properties
 * let bindings set parameters without knowing NumberingParameter. MakeInterfaceCopy yields a copy
 * detached from the schema, and CompareEqual compares two rows setting by setting.
 * CalculateAffectedElementsAndTemplateStatus, ValidateTemplateScope and PopulateFilteredCategories
 * refresh the counts, the status and the scope, and raise PropertyChanged for the computed values.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Linq;
using Autodesk.Revit.DB;
using NumberingUI.Properties;

namespace Autodesk.NumberingUI.GUI
{
    /// <summary>
    /// One row of the numbering dialog: the editable copy of a numbering template's settings, kept
    /// apart from the stored schema until the dialog applies them.
    /// </summary>
    public class NumberingTemplateInfo : INotifyPropertyChanged
    {
        private readonly Document m_document;
        private readonly NumberingSchema m_schema;

        public event PropertyChangedEventHandler PropertyChanged;

        internal NumberingTemplateInfo(Document document, NumberingSchema schema, string name, List<BuiltInCategory> categories,
            NumberingParameter outputParameter, IEnumerable<NumberingParameter> matchingParameters, IEnumerable<NumberingParameter> partitioningParameters,
            bool enabled, int priority, bool matchGeometry, HashSet<BuiltInCategory> useBuiltInMatchingForCategories,
            string selectedFilterName = "", ElementId selectedFilterId = null, NumberingFormatSettings format = null)
        {
            m_document = document;
            m_schema = schema;
            Name = name;
            Categories = categories;
            _NumberingOutputParameter = outputParameter;
            // The parameter sequences are copied into new lists, so adding or removing items here
            // leaves the caller's collections unchanged; the parameter objects themselves are
            // shared.
            _matchingParameters = matchingParameters.ToList();
            _partitioningParameters = partitioningParameters.ToList();
            Enabled = enabled;
            Priority = priority;
            MatchGeometry = matchGeometry;
            UseBuiltInMatchingForCategories = useBuiltInMatchingForCategories;
            // A null filter name and id become an empty string and InvalidElementId, which Scopes
            // reads as having no filter.
            SelectedFilterName = selectedFilterName ?? "";
            SelectedFilterId = selectedFilterId ?? ElementId.InvalidElementId;
            // Without a format the property initializers stay in force: one minimum digit,
            // uppercase characters and an empty formatting list.
            if (format != null)
            {
                MinimumNumberOfDigits = format.MinimumNumberOfDigits;
                AsCharacters = format.AsCharacters;
                UppercaseCharacters = format.UppercaseCharacters;
                FirstNumberFormattingOption = format.FirstNumberFormattingOption;
                // Entries whose parameter is missing are dropped. Each kept entry is marked
                // removable unless its id equals the output parameter's id; with a null output
                // parameter every entry is removable.
                FormattingParameters = format.GetParameters().Where(p => p.GetParameter() != null).Select(p =>
                    new FormattingParameterInfo(new ParameterInfo(p.GetParameter(), categories.Select(c => c.ToElementId()).ToHashSet(), p.GetParameter().ParameterToString(document)))
                    {
                        ParameterPrefix = p.Prefix,
                        SampleValue = p.SampleValue,
                        ParameterSuffix = p.Suffix,
                        Separator = p.Separator,
                        IsRemovable = p.GetParameter().ParameterId != outputParameter?.ParameterId
                    }).ToList();
            }
        }

        public string Name { get; set; }

        public List<BuiltInCategory> Categories { get; set; }

        /// <summary>Categories of the scope that can't be numbered.</summary>
        public List<BuiltInCategory> IgnoredCategories { get; } = new List<BuiltInCategory>();

        public HashSet<BuiltInCategory> UseBuiltInMatchingForCategories { get; set; }

        internal NumberingParameter _NumberingOutputParameter;

        public object NumberingOutputParameter
        {
            get => _NumberingOutputParameter;
            // A value that is not a NumberingParameter sets the field to null instead of throwing.
            set => _NumberingOutputParameter = value as NumberingParameter;
        }

        internal List<NumberingParameter> _matchingParameters;

        internal List<NumberingParameter> _partitioningParameters;

        public List<object> MatchingParameters
        {
            // Each get returns a new list, so adding to the returned list does not change the
            // template; assign a whole list to change it.
            get => _matchingParameters.Cast<object>().ToList();
            // Items of any other type are dropped on set.
            set => _matchingParameters = value.OfType<NumberingParameter>().ToList();
        }

        public List<object> PartitioningParameters
        {
            get => _partitioningParameters.Cast<object>().ToList();
            set => _partitioningParameters = value.OfType<NumberingParameter>().ToList();
        }

        public bool Enabled { get; set; }

        public int Priority { get; set; }

        public bool MatchGeometry { get; set; }

        public ElementId SelectedFilterId { get; set; }

        public string SelectedFilterName { get; set; }

        public List<FormattingParameterInfo> FormattingParameters { get; set; } = new List<FormattingParameterInfo>();

        public int MinimumNumberOfDigits { get; set; } = 1;

        public bool AsCharacters { get; set; }

        public bool UppercaseCharacters { get; set; } = true;

        public FirstNumberFormattingOptions FirstNumberFormattingOption { get; set; }

        /// <summary>Set for a template made in this dialog session until the next selection change.</summary>
        public bool NewUICreatedTemplate { get; set; }

        /// <summary>The filter's name, else the categories' names: what the search box matches.</summary>
        public string Scopes => SelectedFilterId != ElementId.InvalidElementId && SelectedFilterName.Length > 0
            ? SelectedFilterName
            : string.Join(", ", Categories.Select(c => m_document?.Settings?.Categories?.get_Item(c)?.Name ?? c.ToString()));

        /// <summary>The number of elements the template numbers.</summary>
        public int AffectedElements { get; private set; }

        /// <summary>
        /// Stays empty until CalculateAffectedElementsAndTemplateStatus runs.
        /// </summary>
        public string TemplateStatus { get; private set; } = "";

        /// <summary>The stored schema this template edits; null for a template made in the dialog.</summary>
        public NumberingSchema GetNumberingSchema() => m_schema;

        /// <summary>A copy for the dialog's list; it edits no stored schema.</summary>
        public NumberingTemplateInfo MakeInterfaceCopy()
        {
            // The copy gets a null schema, so GetNumberingSchema on it returns null. Its category
            // and built-in matching collections are new, while its parameter objects and
            // formatting entries are shared with this row.
            var copy = new NumberingTemplateInfo(m_document, null, Name, new List<BuiltInCategory>(Categories), _NumberingOutputParameter,
                _matchingParameters, _partitioningParameters, Enabled, Priority, MatchGeometry, new HashSet<BuiltInCategory>(UseBuiltInMatchingForCategories),
                SelectedFilterName, SelectedFilterId)
            {
                MinimumNumberOfDigits = MinimumNumberOfDigits,
                AsCharacters = AsCharacters,
                UppercaseCharacters = UppercaseCharacters,
                FirstNumberFormattingOption = FirstNumberFormattingOption,
                FormattingParameters = new List<FormattingParameterInfo>(FormattingParameters)
            };
            // IgnoredCategories has only a getter, so the copy's list is filled after
            // construction.
            copy.IgnoredCategories.AddRange(IgnoredCategories);
            return copy;
        }

        /// <summary>True when both rows hold the same settings.</summary>
        public bool CompareEqual(NumberingTemplateInfo other)
        {
            if (other == null)
                return false;
            // Matching and partitioning parameters are compared as sets through this comparer, so
            // their order and duplicates don't count; categories and formatting parameters must
            // match in order.
            var comparer = new NumberingParameterEqualityComparer();
            // Only SelectedFilterId takes part, not SelectedFilterName; formatting entries compare
            // by parameter id and their four text fields, leaving IsRemovable aside.
            return Name == other.Name && Enabled == other.Enabled && Priority == other.Priority && MatchGeometry == other.MatchGeometry
                && Categories.SequenceEqual(other.Categories) && UseBuiltInMatchingForCategories.SetEquals(other.UseBuiltInMatchingForCategories)
                && _NumberingOutputParameter.Equal(other._NumberingOutputParameter)
                && _matchingParameters.ToHashSet(comparer).SetEquals(other._matchingParameters)
                && _partitioningParameters.ToHashSet(comparer).SetEquals(other._partitioningParameters)
                && SelectedFilterId == other.SelectedFilterId
                && MinimumNumberOfDigits == other.MinimumNumberOfDigits && AsCharacters == other.AsCharacters
                && UppercaseCharacters == other.UppercaseCharacters && FirstNumberFormattingOption == other.FirstNumberFormattingOption
                && FormattingParameters.Select(f => (f.Parameter.Parameter.ParameterId, f.ParameterPrefix, f.SampleValue, f.ParameterSuffix, f.Separator))
                    .SequenceEqual(other.FormattingParameters.Select(f => (f.Parameter.Parameter.ParameterId, f.ParameterPrefix, f.SampleValue, f.ParameterSuffix, f.Separator)));
        }

        /// <summary>Counts the elements the template numbers and sets its status text.</summary>
        public void CalculateAffectedElementsAndTemplateStatus(bool hasPendingChanges)
        {
            // An element counts when its category is one of the scope categories; element types
            // are excluded, and with no document the count is 0.
            var categoryIds = Categories.Select(c => c.ToElementId()).ToHashSet();
            AffectedElements = m_document == null ? 0
                : new FilteredElementCollector(m_document).WhereElementIsNotElementType().Count(e => e.Category != null && categoryIds.Contains(e.Category.Id));
            // Example: an enabled template with 12 matching elements and no pending changes shows
            // "12"; with pending changes or 0 elements it shows the not-available text, and a
            // disabled template shows the disabled text whatever the count.
            TemplateStatus = !Enabled ? Resource1.String_NumberingDialogTemplateStatusDisabled
                : AffectedElements == 0 || hasPendingChanges ? Resource1.String_NumberingDialogTemplateStatusEnabledNA
                : AffectedElements.ToString();
            // The private setters raise nothing, so both changes are announced here.
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(AffectedElements)));
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(TemplateStatus)));
        }

        /// <summary>Keeps built-in matching only for categories of the scope.</summary>
        public void ValidateTemplateScope()
        {
            // Example: with scope Walls and Doors and built-in matching for Doors and Windows,
            // only Doors remains. Scopes is computed, so its change is raised by hand.
            UseBuiltInMatchingForCategories.IntersectWith(Categories);
            PropertyChanged?.Invoke(this, new PropertyChangedEventArgs(nameof(Scopes)));
        }

        /// <summary>Takes the filter's built-in categories as the scope; the rest are ignored.</summary>
        public void PopulateFilteredCategories(Document document, ElementId filterId)
        {
            // Both lists are cleared first, so a filter id that is missing or not a
            // ParameterFilterElement leaves an empty scope. Clear acts on the list object itself,
            // which the constructor took from its caller without copying.
            Categories.Clear();
            IgnoredCategories.Clear();
            if (document.GetElement(filterId) is not ParameterFilterElement filter)
                return;
            foreach (ElementId id in filter.GetCategories())
            {
                // A filter category whose id is a defined BuiltInCategory goes to Categories when
                // the schema offers parameters for it, and to IgnoredCategories otherwise; ids
                // that are not built-in categories go to neither list.
                if (System.Enum.IsDefined(typeof(BuiltInCategory), (int)id.Value) && NumberingSchema.GetAvailableParameters(id, document).Count > 0)
                    Categories.Add((BuiltInCategory)id.Value);
                else if (System.Enum.IsDefined(typeof(BuiltInCategory), (int)id.Value))
                    IgnoredCategories.Add((BuiltInCategory)id.Value);
            }
        }
    }
}
