/*
 * Hooks the current AppDomain's AssemblyResolve event for this object's lifetime, keeping the
 * add-in directory for the handler, and unhooks it on Dispose.
 */
using System;
using System.Runtime.InteropServices;

namespace f
{
    internal partial class AssemblyResolveScope : IDisposable
    {
        private string m_addinDir;

        public AssemblyResolveScope(string addinDir)
        {
            this.m_addinDir = addinDir;
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(this.CurrentDomain_AssemblyResolve);
            GC.KeepAlive(this);
        }
        private void RemoveResolveHandler()
        {
            // A fresh delegate with the same target and method compares equal, so this removes the
            // one added in the constructor.
            AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(this.CurrentDomain_AssemblyResolve);
            GC.KeepAlive(this);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            // With disposing false the handler stays registered.
            if (disposing)
            {
                this.RemoveResolveHandler();
            }
        }

        public void Dispose()
        {
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}
