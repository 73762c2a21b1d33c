/*
 * Hooks a handler onto the current AppDomain's AssemblyResolve event when constructed, keeping the
 * add-in directory for that handler to use, and removes the handler again on Dispose.
 */
using System;

namespace c
{
    internal partial class AssemblyResolveScope : IDisposable
    {
        private string m_addinDir;

        public AssemblyResolveScope(string addinDir)
        {
            m_addinDir = addinDir;
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            GC.KeepAlive(this);
        }

        private void Unregister()
        {
            // Removing a newly built delegate works because delegates for the same method and
            // instance compare equal.
            AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            GC.KeepAlive(this);
        }

        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                Unregister();
            }
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
