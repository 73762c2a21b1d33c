// Stand-in for the CAD host's data-model API: ExternalResourceType, a kind of external resource (compared by its Guid).
using System;

namespace Autodesk.Revit.DB
{
    public class ExternalResourceType : GuidEnum
    {
        public ExternalResourceType(Guid guid) : base(guid)
        {
        }

        public override bool Equals(object obj) => obj is ExternalResourceType other && other.Guid == Guid;

        public override int GetHashCode() => Guid.GetHashCode();

        public static bool operator ==(ExternalResourceType a, ExternalResourceType b) => a is null ? b is null : a.Equals(b);

        public static bool operator !=(ExternalResourceType a, ExternalResourceType b) => !(a == b);
    }
}
