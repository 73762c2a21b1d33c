// Stand-in for the CAD host's data-model API: FamilyParameter, a parameter of a family document, valued per family type.
namespace Autodesk.Revit.DB
{
    public class FamilyParameter : APIObject
    {
        internal FamilyParameter(string name, ForgeTypeId groupTypeId, ForgeTypeId specTypeId, bool isInstance, BuiltInParameter builtIn = BuiltInParameter.INVALID)
        {
            Definition = new InternalDefinition(name, builtIn) { DataType = specTypeId };
            GroupTypeId = groupTypeId;
            IsInstance = isInstance;
            // Every parameter that is not built in gets the INVALID built-in's id here, whereas
            // the host gives each family parameter its own id.
            Id = new ElementId(builtIn);
            string spec = specTypeId?.TypeId ?? "";
            StorageType = spec.Contains("spec.string") ? StorageType.String : spec.Contains("spec.int64") || spec.Contains("spec.bool") ? StorageType.Integer : StorageType.Double;
        }

        public Definition Definition { get; }
        public ForgeTypeId GroupTypeId { get; }
        public bool IsInstance { get; }
        public ElementId Id { get; }
        public StorageType StorageType { get; }
        public string Formula { get; internal set; }
        public bool IsDeterminedByFormula => !string.IsNullOrEmpty(Formula);
    }
}
