/*
 * Implements ISynchronizeInvoke without marshalling anything: InvokeRequired is always false, and
 * each invoke method returns null without calling the delegate.
 */
using System;
using System.ComponentModel;

namespace f
{
    public class dummySynchronizeInvoke :
      ISynchronizeInvoke
    {
        #region Interface Implementations
        /// <summary>
        /// A caller that passes this null result to EndInvoke just gets null back.
        /// </summary>
        public virtual IAsyncResult BeginInvoke(
          Delegate method,
          object[] args
          )
        {
            IAsyncResult result = null;
            return result;
        }
        public virtual object EndInvoke(
          IAsyncResult asyncResult
          )
        {
            object result = null;
            return result;
        }
        /// <summary>
        /// Callers that check InvokeRequired first never reach this.
        /// </summary>
        public virtual object Invoke(
          Delegate method,
          object[] args
          )
        {
            object result = null;
            return result;
        }
        public virtual bool InvokeRequired { get { return false; } }
        #endregion  // Interface Implementations
        #region Construction
        public dummySynchronizeInvoke()
        {
        }
        #endregion //Construction
    }
}
