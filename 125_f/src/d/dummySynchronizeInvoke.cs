/*
 * Implements ISynchronizeInvoke without running anything: BeginInvoke, EndInvoke and Invoke ignore
 * their arguments and return null, so the delegate is never called, and InvokeRequired reports
 * false.
 */
namespace d
{
    public class dummySynchronizeInvoke : global::System.ComponentModel.ISynchronizeInvoke
    {
        public virtual global::System.IAsyncResult BeginInvoke(global::System.Delegate method, object[] args)
        {
            return null;
        }

        public virtual object EndInvoke(global::System.IAsyncResult result)
        {
            return null;
        }

        public virtual object Invoke(global::System.Delegate method, object[] args)
        {
            return null;
        }

        public virtual bool InvokeRequired => false;
    }
}
