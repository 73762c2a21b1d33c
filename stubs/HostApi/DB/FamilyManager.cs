// Stand-in for the CAD host's data-model API: FamilyManager, a family document's parameters, types and formulas.
using System.Collections.Generic;

namespace Autodesk.Revit.DB
{
    public class FamilyManager : APIObject
    {
        private readonly Document m_document;
        private readonly List<FamilyParameter> m_parameters = new List<FamilyParameter>();
        private readonly List<FamilyType> m_types = new List<FamilyType>();

        internal FamilyManager(Document document)
        {
            m_document = document;
            // the built-in identity parameters every family has
            foreach (var (builtIn, name) in new[] { (BuiltInParameter.ALL_MODEL_DESCRIPTION, "Description"), (BuiltInParameter.ALL_MODEL_MANUFACTURER, "Manufacturer"),
                (BuiltInParameter.ALL_MODEL_MODEL, "Model"), (BuiltInParameter.ALL_MODEL_URL, "URL"), (BuiltInParameter.ALL_MODEL_TYPE_COMMENTS, "Type Comments") })
                m_parameters.Add(new FamilyParameter(name, GroupTypeId.IdentityData, SpecTypeId.String.Text, false, builtIn));
            m_parameters.Add(new FamilyParameter("Cost", GroupTypeId.IdentityData, SpecTypeId.Currency, false, BuiltInParameter.ALL_MODEL_COST));
        }

        public IList<FamilyParameter> GetParameters() => new List<FamilyParameter>(m_parameters);

        public IEnumerable<FamilyType> Types => m_types;

        public FamilyType CurrentType { get; set; }

        public FamilyType NewType(string typeName)
        {
            m_document.RequireTransaction();
            if (string.IsNullOrEmpty(typeName) || m_types.Exists(t => t.Name == typeName))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The type name is empty or in use.", "typeName");
            var type = new FamilyType(typeName);
            if (CurrentType != null)
                foreach (var pair in CurrentType.m_values) type.m_values[pair.Key] = pair.Value;
            m_types.Add(type);
            return CurrentType = type;
        }

        public FamilyParameter AddParameter(string parameterName, ForgeTypeId groupTypeId, ForgeTypeId specTypeId, bool isInstance)
        {
            m_document.RequireTransaction();
            if (get_Parameter(parameterName) != null)
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "A parameter of this name exists already.", "parameterName");
            var parameter = new FamilyParameter(parameterName, groupTypeId, specTypeId, isInstance);
            m_parameters.Add(parameter);
            return parameter;
        }

        public FamilyParameter get_Parameter(string parameterName) => m_parameters.Find(p => p.Definition.Name == parameterName);

        public FamilyParameter get_Parameter(BuiltInParameter builtInParameter) =>
            builtInParameter == BuiltInParameter.INVALID ? null : m_parameters.Find(p => (p.Definition as InternalDefinition).BuiltInParameter == builtInParameter);

        public void Set(FamilyParameter parameter, string value) => SetValue(parameter, StorageType.String, value);

        public void Set(FamilyParameter parameter, int value) => SetValue(parameter, StorageType.Integer, value);

        public void Set(FamilyParameter parameter, double value) => SetValue(parameter, StorageType.Double, value);

        /// <summary>A number with an optional unit symbol ("25 mm", "3.5"), converted to internal units.</summary>
        public void SetValueString(FamilyParameter parameter, string valueString)
        {
            if (parameter.StorageType == StorageType.String)
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "A text parameter is set with Set.");
            if (!ValueStrings.TryParse(valueString, out double value))
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The value string can't be read: " + valueString, "valueString");
            if (parameter.StorageType == StorageType.Integer) SetValue(parameter, StorageType.Integer, (int)System.Math.Round(value));
            else SetValue(parameter, StorageType.Double, value);
        }

        private readonly Dictionary<Parameter, FamilyParameter> m_associations = new Dictionary<Parameter, FamilyParameter>();

        /// <summary>Drives the element's parameter by the family parameter; null dissociates it.</summary>
        public void AssociateElementParameterToFamilyParameter(Parameter elementParameter, FamilyParameter familyParameter)
        {
            m_document.RequireTransaction();
            if (elementParameter == null)
                throw new Exceptions.ArgumentNullException("elementParameter");
            // No check here that the two parameters' types are compatible, which the host makes
            // before associating.
            if (familyParameter == null) m_associations.Remove(elementParameter);
            else m_associations[elementParameter] = familyParameter;
        }

        public FamilyParameter GetAssociatedFamilyParameter(Parameter elementParameter) =>
            elementParameter != null && m_associations.TryGetValue(elementParameter, out FamilyParameter p) ? p : null;

        public void SetFormula(FamilyParameter parameter, string formula)
        {
            m_document.RequireTransaction();
            // Any string is stored unchecked here; the host throws on a formula it can't parse.
            parameter.Formula = formula;
        }

        private void SetValue(FamilyParameter parameter, StorageType type, object value)
        {
            m_document.RequireTransaction();
            if (CurrentType == null)
                throw new Exceptions.InvalidOperationException(new Exceptions.FunctionId(), "The family has no current type.");
            if (parameter.StorageType != type)
                throw new Exceptions.ArgumentException(new Exceptions.FunctionId(), "The value does not fit the parameter's storage type.", "value");
            // No formula check here: the host refuses to set a value for a parameter whose value a
            // formula determines.
            CurrentType.m_values[parameter.Definition.Name] = value;
        }
    }
}
