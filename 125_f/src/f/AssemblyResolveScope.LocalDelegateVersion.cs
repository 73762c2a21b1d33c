/*
 * Keeps CurrentDomain_AssemblyResolve attached to the current AppDomain's AssemblyResolve event
 * while the object lives: the constructor subscribes it and Dispose(true) unsubscribes it, so a
 * using block limits the handler to its body.
 */
using System;
using System.Runtime.InteropServices;

namespace f
{
    internal partial class AssemblyResolveScope : IDisposable
    {
        private string m_addinDir;
        private void RemoveResolveHandler()
        {
            AppDomain currentDomain = System.AppDomain.CurrentDomain;
            // A fresh delegate still removes the one added in the constructor, since delegates
            // compare equal on target and method.
            ResolveEventHandler resolveHandler = new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            currentDomain.AssemblyResolve -= resolveHandler;
            GC.KeepAlive(this);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                RemoveResolveHandler();
            }
        }

        public AssemblyResolveScope(string addinDir)
        {
            m_addinDir = addinDir;
            AppDomain currentDomain = System.AppDomain.CurrentDomain;
            ResolveEventHandler resolveHandler = new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            currentDomain.AssemblyResolve += resolveHandler;
            GC.KeepAlive(this);
        }

        public void Dispose()
        {
            Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }

    }

}
