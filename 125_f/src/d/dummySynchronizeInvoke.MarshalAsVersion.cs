/*
 * Implements ISynchronizeInvoke as a no-op: the invoke methods ignore their arguments and return
 * null, and InvokeRequired is false, so callers that check it call directly.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace d
{
    public class dummySynchronizeInvoke : ISynchronizeInvoke
    {
        public virtual IAsyncResult BeginInvoke(Delegate method, Object[] args)
        {
            return null;
        }

        public virtual object EndInvoke(IAsyncResult result)
        {
            return null;
        }

        public virtual object Invoke(Delegate method, Object[] args)
        {
            return null;
        }

        public virtual bool InvokeRequired
        {
            // Unmanaged callers receive the result as a single byte.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

    }
}
