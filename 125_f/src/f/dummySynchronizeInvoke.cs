/*
 * Implements ISynchronizeInvoke as a no-op: every call returns null without running the delegate,
 * and InvokeRequired reports false.
 */
using System;
using System.ComponentModel;
using System.Runtime.InteropServices;

namespace f
{
    public class dummySynchronizeInvoke : ISynchronizeInvoke
    {
        #region ISynchronizeInvoke Members

        public virtual IAsyncResult BeginInvoke(Delegate method, object[] args)
        {
            // No asynchronous result exists, so EndInvoke has nothing to wait on.
            return null;
        }

        public virtual object EndInvoke(IAsyncResult result)
        {
            return null;
        }

        public virtual object Invoke(Delegate method, object[] args)
        {
            return null;
        }

        public virtual bool InvokeRequired
        {
            // U1 marshals the bool as a single byte for unmanaged callers.
            [return: MarshalAs(UnmanagedType.U1)]
            get
            {
                return false;
            }
        }

        #endregion
    }
}
