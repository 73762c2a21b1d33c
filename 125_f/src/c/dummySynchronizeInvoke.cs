/*
 * Implements ISynchronizeInvoke so that nothing is ever marshalled: no delegate passed in is run,
 * and each call returns null.
 */
using System;
using System.ComponentModel;

namespace c
{
    /// <summary>
    ///  botch routine for kludgey Microsoft pythons
    /// </summary>
    public class dummySynchronizeInvoke : ISynchronizeInvoke
    {
        public virtual IAsyncResult BeginInvoke(Delegate method,
        object[] args)
        {
            return null;
        }
        public virtual object EndInvoke(IAsyncResult result)
        {
            return null;
        }
        public virtual object Invoke(Delegate method,
        object[] args)
        {
            return null;
        }
        /// <summary>
        /// Reporting false tells callers they may call directly instead of going through Invoke.
        /// </summary>
        public virtual bool InvokeRequired
        {
            get
            {
                return false;
            }
        }
    }
}
