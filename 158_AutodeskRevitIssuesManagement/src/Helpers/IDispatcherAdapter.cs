/*
 * BeginInvoke queues a delegate with its arguments and returns a task; Invoke runs an action.
 */
using System.Threading.Tasks;
using System;

namespace Autodesk.Revit.Issues.Management.Helpers;

public interface IDispatcherAdapter
{
    Task BeginInvoke(Delegate method, params object[] args);
    void Invoke(Action callback);
}
