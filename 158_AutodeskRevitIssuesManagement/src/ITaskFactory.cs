/*
 * Starts a task-returning delegate without handing the resulting task back.
 */
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management;

public interface ITaskFactory
{
    void Run(System.Func<Task> t);
}
