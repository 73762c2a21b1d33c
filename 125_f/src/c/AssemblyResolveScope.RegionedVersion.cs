/*
 * Hooks a handler onto the current AppDomain's assembly-resolve event for the life of the scope
 * object and keeps an add-in directory for it. Dispose unhooks the handler, so the scope should be
 * disposed once resolving is done.
 */
using System;

namespace c
{
    partial class AssemblyResolveScope : IDisposable
    {
        private string m_addinDir;

        public AssemblyResolveScope( string addinDir )
        {
            m_addinDir = addinDir;
            AppDomain.CurrentDomain.AssemblyResolve +=
              new ResolveEventHandler( CurrentDomain_AssemblyResolve );
            GC.KeepAlive( this );
        }
        #region IDisposable
        private void RemoveResolveHandler()
        {
            // A fresh delegate still removes the one added in the constructor, because delegates
            // compare equal by target and method.
            AppDomain.CurrentDomain.AssemblyResolve -=
              new ResolveEventHandler( CurrentDomain_AssemblyResolve );
            GC.KeepAlive( this );
        }
        protected virtual void Dispose( bool disposing )
        {
            if( disposing )
            {
                RemoveResolveHandler();
            }
        }
        public void Dispose()
        {
            Dispose( true );
            GC.SuppressFinalize( this );
            GC.KeepAlive( this );
        }
        #endregion // IDisposable
    }
}
