// Stand-in for the CAD host's data-model API: AddInId.
using System;

namespace Autodesk.Revit.DB
{
    public class AddInId
    {
        private readonly Guid m_guid;

        public AddInId(Guid guid) => m_guid = guid;

        public Guid GetGUID() => m_guid;

        public override bool Equals(object obj) => obj is AddInId other && other.m_guid == m_guid;

        public override int GetHashCode() => m_guid.GetHashCode();
    }
}
