// Stand-in for the CAD host's data-model API: NumberingSchema, a numbering template stored in the model, and the host's numbering of elements.
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.Revit.DB
{
    /// <summary>
    /// Keeps each template's settings in an AdvancedNumberingSchemaSettings and exposes its
    /// categories and built-in parameters by enum name, parsed with Enum.Parse, so an unknown name
    /// throws. SetAllAdvancedNumberingSchemaSettingsForADocument rejects templates whose outputs
    /// feed their own inputs, reuses a template found by old name or name (or adds one), deletes
    /// every template not kept, then writes the numbers ComputeNumbers gives. ComputeNumbers takes
    /// enabled templates by ascending priority and skips a category whose output parameter an
    /// earlier template already claimed. Within a template, it groups elements by partition key
    /// (non-empty values joined with "-") and numbers each group from 1. Elements with equal
    /// matching keys share a number; with no matching parameters, each element gets its own. Format
    /// zero-pads digits to MinimumNumberOfDigits or writes letters, so 28 becomes "AB".
    /// AllHasUptodateNumbers compares the same computed numbers with the stored strings.
    /// </summary>
    public class NumberingSchema : Element
    {
        /// <summary>The largest number a sequence may start at.</summary>
        public const int MaximumStartingNumber = 999999999;

        internal AdvancedNumberingSchemaSettings Settings { get; } = new AdvancedNumberingSchemaSettings();

        /// <summary>While set, numbers are written at once instead of on the next idle.</summary>
        public static bool EnforceAwaitMode { get; set; }

        public override string Name
        {
            get => base.Name;
            set { base.Name = value; Settings.Name = value; }
        }

        /// <summary>The numbered categories by name, as the model file gives them.</summary>
        public List<string> CategoryNames
        {
            get => Settings.GetCategories().Select(c => ((BuiltInCategory)c.Value).ToString()).ToList();
            set => Settings.SetCategories(value.Select(n => new ElementId(Enum.Parse<BuiltInCategory>(n))).ToHashSet());
        }

        /// <summary>The built-in parameter the numbers are written to.</summary>
        public string OutputParameter
        {
            get => Settings.GetNumberingOutputParameter() is NumberingParameter p ? ((BuiltInParameter)p.ParameterId.Value).ToString() : null;
            set => Settings.SetNumberingOutputParameter(Native(value));
        }

        /// <summary>The built-in parameters whose values split the elements into sequences.</summary>
        public List<string> PartitioningParameters
        {
            get => Settings.GetPartitioningParameters().Select(p => ((BuiltInParameter)p.ParameterId.Value).ToString()).ToList();
            set => Settings.SetPartitioningParameters(value.Select(Native).ToHashSet());
        }

        /// <summary>The built-in parameters whose equal values give elements the same number.</summary>
        public List<string> MatchingParameters
        {
            get => Settings.GetMatchingParameters().Select(p => ((BuiltInParameter)p.ParameterId.Value).ToString()).ToList();
            set => Settings.SetMatchingParameters(value.Select(Native).ToHashSet());
        }

        public bool Enabled { get => Settings.Enabled; set => Settings.Enabled = value; }

        public int Priority { get => Settings.Priority; set => Settings.Priority = value; }

        private static NumberingParameter Native(string name) =>
            new NumberingParameter(new ElementId(Enum.Parse<BuiltInParameter>(name)), NumberingParameterType.Native);

        public static NumberingSchema GetNumberingSchema(Document document, string name) =>
            Schemas(document).FirstOrDefault(s => s.Name == name);

        public static IList<AdvancedNumberingSchemaSettings> GetAllAdvancedNumberingSchemaSettingsForADocument(Document document) =>
            Schemas(document).Select(s => s.Settings).ToList();

        /// <summary>Replaces the document's templates by the given ones (matched by old name, else name) and renumbers.</summary>
        public static void SetAllAdvancedNumberingSchemaSettingsForADocument(Document document, IList<AdvancedNumberingSchemaSettings> settings)
        {
            if (!ValidateCircularDependency(document, settings))
                throw new Autodesk.Revit.Exceptions.InvalidOperationException("The numbering templates depend on each other.");
            var kept = new HashSet<ElementId>();
            foreach (AdvancedNumberingSchemaSettings s in settings)
            {
                NumberingSchema schema = GetNumberingSchema(document, string.IsNullOrEmpty(s.OldName) ? s.Name : s.OldName);
                if (schema == null || kept.Contains(schema.Id))
                {
                    schema = new NumberingSchema();
                    document.AddElement(schema);
                }
                schema.Name = s.Name;
                schema.Settings.Enabled = s.Enabled;
                schema.Settings.Priority = s.Priority;
                schema.Settings.MatchGeometry = s.MatchGeometry;
                if (s.FilterId != ElementId.InvalidElementId) schema.Settings.SetScopeFilter(s.FilterId, document);
                else schema.Settings.SetCategories(s.GetCategories());
                schema.Settings.SetMatchingParameters(s.GetMatchingParameters());
                schema.Settings.SetPartitioningParameters(s.GetPartitioningParameters());
                schema.Settings.SetNumberingOutputParameter(s.GetNumberingOutputParameter());
                schema.Settings.SetUseBuiltInMatchingForCategories(s.GetUseBuiltInMatchingForCategories());
                schema.Settings.SetFormatting(s.GetFormatting());
                kept.Add(schema.Id);
            }
            document.Delete(Schemas(document).Where(s => !kept.Contains(s.Id)).Select(s => s.Id).ToList());
            foreach (var (element, parameterId, number) in ComputeNumbers(document))
            {
                var builtIn = (BuiltInParameter)parameterId.Value;
                Parameter parameter = element.get_Parameter(builtIn);
                if (parameter == null) element.AddParameter(new Parameter(builtIn.ToString(), number, builtIn));
                else parameter.Set(number);
            }
        }

        /// <summary>True when every numbered element already holds the number its template gives it.</summary>
        public static bool AllHasUptodateNumbers(Document document) =>
            ComputeNumbers(document).All(n => n.Element.get_Parameter((BuiltInParameter)n.ParameterId.Value)?.AsString() == n.Number);

        /// <summary>False when a template's number feeds, directly or through other templates, its own inputs.</summary>
        public static bool ValidateCircularDependency(Document document, IList<AdvancedNumberingSchemaSettings> settings)
        {
            var edges = settings.Where(s => s.GetNumberingOutputParameter() != null)
                .GroupBy(s => s.GetNumberingOutputParameter().ParameterId)
                .ToDictionary(g => g.Key, g => g.SelectMany(s => s.InputParameterIds()).ToHashSet());
            foreach (ElementId start in edges.Keys)
            {
                var seen = new HashSet<ElementId>();
                var pending = new Stack<ElementId>(edges[start]);
                while (pending.Count > 0)
                {
                    ElementId id = pending.Pop();
                    if (id == start) return false;
                    if (seen.Add(id) && edges.TryGetValue(id, out HashSet<ElementId> next))
                        foreach (ElementId n in next) pending.Push(n);
                }
            }
            return true;
        }

        /// <summary>The numbering sequence each referenced element belongs to, one entry per element and enabled template.</summary>
        public static IList<NumberedReferenceInfo> GetNumberingInfoForReferences(Document document, IList<Reference> references)
        {
            var infos = new List<NumberedReferenceInfo>();
            foreach (Reference reference in references ?? new List<Reference>())
            {
                Element element = document.GetElement(reference);
                if (element?.Category == null) continue;
                foreach (NumberingSchema schema in Schemas(document).Where(s => s.Settings.Enabled && s.Settings.GetCategories().Contains(element.Category.Id)))
                    infos.Add(new NumberedReferenceInfo(reference, schema, Key(element, schema.Settings.GetPartitioningParameters())));
            }
            return infos;
        }

        /// <summary>The categories whose elements the host can match by their own geometry.</summary>
        public static ISet<ElementId> GetCategoriesWitheBuiltInMatching() => new HashSet<ElementId>
        {
            new ElementId(BuiltInCategory.OST_Rebar), new ElementId(BuiltInCategory.OST_StructuralFraming), new ElementId(BuiltInCategory.OST_StructuralColumns)
        };

        public static bool IsValidPartitionName(string name, out string message)
        {
            message = string.IsNullOrWhiteSpace(name) ? "The name is empty."
                : !NamingUtils.IsValidName(name) ? "The name contains a character that is not allowed." : "";
            return message.Length == 0;
        }

        /// <summary>The built-in parameters that elements of the category carry.</summary>
        public static IList<NumberingParameter> GetAvailableParameters(ElementId categoryId, Document document) =>
            document.Elements.Where(e => e.Category?.Id == categoryId)
                .SelectMany(e => e.GetOrderedParameters()).Select(p => p.Id).Where(id => id != ElementId.InvalidElementId)
                .Distinct().Select(id => new NumberingParameter(id, NumberingParameterType.Native)).ToList();

        /// <summary>The parameters that can hold a number: those that hold text (or nothing) on every element of the categories.</summary>
        public static ISet<NumberingParameter> FilterCompatibleOutputParameters(Document document, ISet<NumberingParameter> parameters, ISet<ElementId> categories, ElementId filterId)
        {
            if (document.GetElement(filterId) is ParameterFilterElement filter)
                categories = filter.GetCategories().ToHashSet();
            var elements = document.Elements.Where(e => e.Category != null && categories.Contains(e.Category.Id)).ToList();
            return parameters.Where(p => p.ParameterId.Value < 0 && elements.All(e =>
                e.get_Parameter((BuiltInParameter)p.ParameterId.Value) is not Parameter v || v.StorageType == StorageType.String)).ToHashSet();
        }

        private static IEnumerable<NumberingSchema> Schemas(Document document) => document.Elements.OfType<NumberingSchema>().ToList();

        private static string Key(Element element, IEnumerable<NumberingParameter> parameters) =>
            string.Join("-", parameters.Select(p => element.get_Parameter((BuiltInParameter)p.ParameterId.Value)?.AsValueString() ?? "").Where(v => v.Length > 0));

        /// <summary>
        /// The number of each element of each enabled template, by priority: a sequence per partition, elements in id
        /// order, elements with equal matching values sharing a number; a category numbered by an earlier template into
        /// the same parameter is not numbered again.
        /// </summary>
        private static List<(Element Element, ElementId ParameterId, string Number)> ComputeNumbers(Document document)
        {
            var numbers = new List<(Element, ElementId, string)>();
            var done = new HashSet<(ElementId, ElementId)>();
            foreach (NumberingSchema schema in Schemas(document).Where(s => s.Settings.Enabled && s.Settings.GetNumberingOutputParameter() != null).OrderBy(s => s.Settings.Priority))
            {
                AdvancedNumberingSchemaSettings s = schema.Settings;
                ElementId output = s.GetNumberingOutputParameter().ParameterId;
                if (output == ElementId.InvalidElementId) continue;
                var categories = s.GetCategories().Where(c => done.Add((c, output))).ToHashSet();
                NumberingFormatSettings format = s.GetFormatting();
                foreach (var partition in document.Elements.Where(e => e.Category != null && categories.Contains(e.Category.Id))
                    .GroupBy(e => Key(e, s.GetPartitioningParameters())))
                {
                    var matches = new Dictionary<string, string>();
                    int next = 1;
                    foreach (Element element in partition)
                    {
                        string match = s.GetMatchingParameters().Count == 0 ? "#" + element.Id.Value : Key(element, s.GetMatchingParameters());
                        if (!matches.TryGetValue(match, out string number))
                            matches[match] = number = Format(next++, format);
                        numbers.Add((element, output, number));
                    }
                }
            }
            return numbers;
        }

        private static string Format(int value, NumberingFormatSettings format)
        {
            if (!format.AsCharacters)
                return value.ToString().PadLeft(Math.Max(1, format.MinimumNumberOfDigits), '0');
            string letters = "";
            for (int v = value; v > 0; v = (v - 1) / 26)
                letters = (char)('A' + (v - 1) % 26) + letters;
            return format.UppercaseCharacters ? letters : letters.ToLowerInvariant();
        }
    }
}
