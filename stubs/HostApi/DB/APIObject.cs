// Stand-in for the CAD host's data-model API: APIObject, the base of the API's objects.
using System;

namespace Autodesk.Revit.DB
{
    public class APIObject : IDisposable
    {
        /// <summary>The native proxy this object stands over, where one was handed in.</summary>
        internal object m_proxy;

        protected APIObject()
        {
        }

        protected APIObject(int unused)
        {
        }

        protected APIObject(IntPtr unused)
        {
        }

        public virtual bool IsReadOnly => false;

        public dynamic getProxy() => m_proxy;

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
        }

        protected virtual void Dispose(bool disposing)
        {
        }
    }
}
