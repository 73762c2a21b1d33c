// Stand-in for the desktop framework's base library (runs where that framework is missing): DispatcherOperation, work sent to a dispatcher and the task of its end.
using System.Threading.Tasks;

namespace System.Windows.Threading
{
    public class DispatcherOperation
    {
        private DispatcherOperation(Task<object> task) => TaskOfResult = task;

        internal Task<object> TaskOfResult { get; }

        public Task Task => TaskOfResult;

        public object Result => TaskOfResult.Result;

        internal static DispatcherOperation Run(Func<object> work)
        {
            try
            {
                return new DispatcherOperation(Task.FromResult(work()));
            }
            catch (Exception e)
            {
                return new DispatcherOperation(Task.FromException<object>(e is Reflection.TargetInvocationException { InnerException: { } inner } ? inner : e));
            }
        }
    }
}
