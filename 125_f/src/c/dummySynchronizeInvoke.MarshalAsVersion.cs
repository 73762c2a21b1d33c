/*
 * Implements ISynchronizeInvoke as a stub that does nothing: the invoke methods never call the
 * delegate and return null, and InvokeRequired always reports false.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace c
{
    public class dummySynchronizeInvoke : ISynchronizeInvoke
    {
        public virtual IAsyncResult BeginInvoke(Delegate d, object[] args)
        {
            return null;
        }
        public virtual object EndInvoke(IAsyncResult r)
        {
            return null;
        }
        public virtual object Invoke(Delegate d, object[] args)
        {
            return null;
        }

        public virtual bool InvokeRequired
        {
            // U1 marshals the bool as a single byte.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }
    }
}
