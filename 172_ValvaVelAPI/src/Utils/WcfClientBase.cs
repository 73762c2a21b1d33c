using System;
using System.Collections.Generic;

namespace ValvaVel.API.Utils
{
    /// <summary>
    /// Brackets every proxy operation: PreOperation opens the scopes that registered callbacks hand
    /// out, PostOperation closes them and raises OnPostOperation with the operation's exception, if
    /// any, so that a handler may translate it.
    /// </summary>
    public abstract class WcfClientBase<TClient, TContract>
    {
        private readonly List<Func<WcfClientOperationPreEventArgs<TClient, TContract>, IDisposable>> _operationUsings = new List<Func<WcfClientOperationPreEventArgs<TClient, TContract>, IDisposable>>();

        public event EventHandler<WcfClientOperationPostEventArgs<TClient, TContract>> OnPostOperation;

        /// <summary>
        /// Each operation opens one scope from <paramref name="operationUsing"/>; the returned action
        /// removes the callback again.
        /// </summary>
        protected Action RegisterOperationUsing(Func<WcfClientOperationPreEventArgs<TClient, TContract>, IDisposable> operationUsing)
        {
            _operationUsings.Add(operationUsing);
            return () => _operationUsings.Remove(operationUsing);
        }

        protected WcfClientOperationPreEventArgs<TClient, TContract> PreOperation(TClient proxy)
        {
            var preEventArgs = new WcfClientOperationPreEventArgs<TClient, TContract>(proxy);
            foreach (var operationUsing in _operationUsings)
                preEventArgs.Scopes.Add(operationUsing(preEventArgs));
            return preEventArgs;
        }

        /// <summary>
        /// Scopes close in reverse order of opening, before the handlers run.
        /// </summary>
        protected void PostOperation(TClient proxy, WcfClientOperationPreEventArgs<TClient, TContract> preEventArgs, Exception operationException = null)
        {
            for (int i = preEventArgs.Scopes.Count - 1; i >= 0; i--)
                preEventArgs.Scopes[i]?.Dispose();
            preEventArgs.Scopes.Clear();
            OnPostOperation?.Invoke(this, new WcfClientOperationPostEventArgs<TClient, TContract>(proxy, operationException));
        }
    }

    public class WcfClientOperationPreEventArgs<TClient, TContract> : EventArgs
    {
        public WcfClientOperationPreEventArgs(TClient proxy)
        {
            Proxy = proxy;
        }

        public TClient Proxy { get; }

        internal List<IDisposable> Scopes { get; } = new List<IDisposable>();
    }

    public class WcfClientOperationPostEventArgs<TClient, TContract> : EventArgs
    {
        public WcfClientOperationPostEventArgs(TClient proxy, Exception operationException)
        {
            Proxy = proxy;
            OperationException = operationException;
        }

        public TClient Proxy { get; }

        /// <summary>Null when the operation succeeded.</summary>
        public Exception OperationException { get; }
    }
}
