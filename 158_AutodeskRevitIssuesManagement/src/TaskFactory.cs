/*
 * Starts the given async delegate on the thread pool without awaiting the returned task.
 */
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management;

public class TaskFactory : ITaskFactory
{
    public void Run(System.Func<Task> t)
    {
        Task.Run(t);
    }
}
