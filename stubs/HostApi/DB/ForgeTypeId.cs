// Stand-in for the CAD host's data-model API: ForgeTypeId, a versioned type id such as "prefix:name-1.0.0".
namespace Autodesk.Revit.DB
{
    public class ForgeTypeId : APIObject
    {
        public ForgeTypeId(string typeId) => TypeId = typeId ?? "";

        /// <summary>The empty id.</summary>
        public ForgeTypeId() : this("")
        {
        }

        public string TypeId { get; }

        public bool Empty() => TypeId.Length == 0;

        /// <summary>"namespace:name-major.minor.patch" (the version part optional), e.g. "autodesk.spec.aec:length-2.0.0".</summary>
        public static bool IsValidIdentifier(string typeId) =>
            typeId != null && System.Text.RegularExpressions.Regex.IsMatch(typeId, @"^[A-Za-z0-9_.]+:[A-Za-z0-9_.]+(-\d+\.\d+\.\d+)?$");

        /// <summary>Compares the ids without their version suffixes.</summary>
        public bool NameEquals(ForgeTypeId other) => Unversioned(TypeId) == Unversioned(other.TypeId);

        public override bool Equals(object obj) => obj is ForgeTypeId other && other.TypeId == TypeId;

        public override int GetHashCode() => TypeId.GetHashCode();

        private static string Unversioned(string id)
        {
            int dash = id.LastIndexOf('-');
            return dash < 0 ? id : id.Substring(0, dash);
        }
    }
}
