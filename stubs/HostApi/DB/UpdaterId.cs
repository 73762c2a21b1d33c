// Stand-in for the CAD host's data-model API: UpdaterId.
using System;

namespace Autodesk.Revit.DB
{
    public class UpdaterId
    {
        private readonly AddInId m_addInId;
        private readonly Guid m_guid;

        public UpdaterId(AddInId addInId, Guid guid)
        {
            m_addInId = addInId;
            m_guid = guid;
        }

        /// <summary>The native proxy this id stands over, where one was handed in.</summary>
        internal object m_proxy;

        public dynamic getProxy() => m_proxy;

        public AddInId GetAddInId() => m_addInId;

        public Guid GetGUID() => m_guid;

        public override bool Equals(object obj) => obj is UpdaterId other && other.m_guid == m_guid && Equals(other.m_addInId, m_addInId);

        public override int GetHashCode() => m_guid.GetHashCode();
    }
}
