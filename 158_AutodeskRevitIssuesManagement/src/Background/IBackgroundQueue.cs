/*
 * Contract for queueing work that runs inside its own service scope, and for draining the queue at
 * shutdown.
 */
using System;
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.Background;

public interface IBackgroundQueue
{
	void AddScoped(Func<IServiceProvider, CancellationToken, Task> taskCreator);

	Task AddScopedAsync(Func<IServiceProvider, CancellationToken, Task> taskCreator);

	Task Complete();
}
