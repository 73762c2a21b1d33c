using System.Runtime.InteropServices;
using System;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace f
{
    partial class AssemblyResolveScope : IDisposable
    {
        string m_addinDir;

        public AssemblyResolveScope(string addinDir)
        {
            m_addinDir = addinDir;
            // The handler stays attached until Dispose(true) runs; without Dispose, assembly
            // lookups keep routing through this instance for the life of the domain.
            AppDomain.CurrentDomain.AssemblyResolve += new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            GC.KeepAlive(this);
        }

        void bat()
        {
            // A new delegate over the same method and target compares equal, so this removes the
            // one added in the constructor.
            AppDomain.CurrentDomain.AssemblyResolve -= new ResolveEventHandler(CurrentDomain_AssemblyResolve);
            GC.KeepAlive(this);
        }

        protected virtual void Dispose([MarshalAs(UnmanagedType.U1)] bool explicitCall)
        {
            // Only an explicit Dispose detaches the handler; a false argument does nothing, since
            // there is no finalizer path here.
            if (explicitCall) { bat(); return; }
        }

        public void Dispose()
        {
            // Calling Dispose twice is harmless because removing an absent handler is a no-op.
            this.Dispose(true);
            GC.SuppressFinalize(this);
            GC.KeepAlive(this);
        }
    }
}

namespace d
{
    /// <summary>
    /// dummySynchronizeInvoke. Implements the ISynchronizedInvoke Members for simple and
    /// retarded (aka. not forms related) classes.
    /// </summary>
    public class dummySynchronizeInvoke : ISynchronizeInvoke
    {
        /// <summary>
        /// We do not support async calls, so this will always return NULL
        /// </summary>
        /// <param name="method">A Valuetype</param>
        /// <param name="args">Args for the method</param>
        /// <returns>Returns NULL all the time.</returns>
        virtual public IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            // Callers must accept null here; the delegate is never run.
            return null;
        }

        /// <summary>
        /// Nothing to see here, move along
        /// </summary>
        /// <param name="result">The async result</param>
        /// <returns>Returns always NULL</returns>
        virtual public object EndInvoke(IAsyncResult result)
        {
            return null;
        }

        /// <summary>
        /// We do this simple. No Cross thread calls or something fancy.
        /// </summary>
        /// <param name="method">A Value:type</param>
        /// <param name="args">Parameters for that method or event</param>
        /// <returns>Returns always NULL</returns>
        virtual public object Invoke(Delegate method, object[] args)
        {
            // The delegate is never invoked, so its side effects never happen.
            return null;
        }

        /// <summary>
        /// NOP
        /// </summary>
        /// <value>Always false</value>
        virtual public bool InvokeRequired
        {
            // False tells callers to call directly instead of going through Invoke.
            [return: MarshalAs(UnmanagedType.U1)]
            get { return false; }
        }

    }

    
}
