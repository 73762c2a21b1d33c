/*
 * Subscribes a handler to the current domain's AssemblyResolve event when constructed, keeping the
 * given directory for that handler, and unsubscribes it when disposed.
 */
using System;


namespace f
{
    partial class AssemblyResolveScope:IDisposable
    {
        string m_addinDir;

        public AssemblyResolveScope(string addinDir)
        {
            m_addinDir = addinDir;
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            GC.KeepAlive(this);
        }
        private void unhandle()
        {
            // A freshly built delegate still removes the one added in the constructor, because
            // delegates on the same method and instance compare equal.
            AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            GC.KeepAlive(this); ;
        }




        protected virtual void Dispose(bool disposing)
        {
            if (disposing)
            {
                unhandle();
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
