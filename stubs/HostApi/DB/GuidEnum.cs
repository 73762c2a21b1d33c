// Stand-in for the CAD host's data-model API: GuidEnum, an id made of a Guid.
using System;

namespace Autodesk.Revit.DB
{
    public class GuidEnum
    {
        public GuidEnum(Guid guid) => Guid = guid;

        /// <summary>An id over a native proxy that carries the Guid.</summary>
        public GuidEnum(object proxy)
        {
            m_proxy = proxy;
            Guid = proxy == null ? Guid.Empty : ((dynamic)proxy).Guid;
        }

        private readonly object m_proxy;

        public dynamic getProxy() => m_proxy;

        public Guid Guid { get; }

        public override bool Equals(object obj) => obj is GuidEnum other && other.GetType() == GetType() && other.Guid == Guid;

        public override int GetHashCode() => Guid.GetHashCode();
    }
}
