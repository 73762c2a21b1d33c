/*
 * Hooks CurrentDomain_AssemblyResolve onto the current AppDomain's AssemblyResolve event from
 * construction until disposal, keeping the add-in directory it was given; Dispose(true) removes
 * the hook, while Dispose(false) leaves it registered.
 */
using global::System;
using System.Runtime.InteropServices;

namespace f
{
    internal partial class AssemblyResolveScope : IDisposable
    {
        private string m_addinDir;
        public AssemblyResolveScope(string addinDir)
        {
            m_addinDir = addinDir;
            var obj = AppDomain.CurrentDomain;
            ResolveEventHandler value = new(CurrentDomain_AssemblyResolve);
            obj.AssemblyResolve += value;
            GC.KeepAlive(this);
        }

        private void __Unregister()
        {
            var obj = AppDomain.CurrentDomain;
            // A freshly built delegate still removes the earlier subscription, because delegates
            // compare equal when their target and method match.
            ResolveEventHandler value = new(CurrentDomain_AssemblyResolve);
            obj.AssemblyResolve -= value;
            GC.KeepAlive(this);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool disposing)
        {
            if (disposing)
            {
                __Unregister();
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
