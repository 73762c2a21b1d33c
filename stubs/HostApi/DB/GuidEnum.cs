// Stand-in for the CAD host's data-model API: GuidEnum, an id made of a Guid.
using System;

namespace Autodesk.Revit.DB
{
    public class GuidEnum
    {
        public GuidEnum(Guid guid) => Guid = guid;

        public Guid Guid { get; }

        public override bool Equals(object obj) => obj is GuidEnum other && other.GetType() == GetType() && other.Guid == Guid;

        public override int GetHashCode() => Guid.GetHashCode();
    }
}
