/*
 * Awaits queued tasks one at a time in the order they were added, and logs their failures instead
 * of letting them escape. The constructor starts one consumer loop that dequeues and awaits each
 * item. The Add methods take tasks that are already running, so the queue orders the waiting, not
 * the work itself. The scoped variants start a creator delegate inside its own
 * dependency-injection scope and flag each exception once it is logged, so it is not logged again.
 * Complete stops new additions and waits for the loop to drain.
 */
using System;
using System.Threading;
using System.Threading.Tasks;
using Microsoft.Extensions.DependencyInjection;
using Microsoft.Extensions.Logging;
using Nito.AsyncEx;

namespace Autodesk.Revit.Issues.Management.Background;

public class BackgroundQueue : IBackgroundQueue
{
	private readonly AsyncProducerConsumerQueue<Task> _taskQueue;

	private readonly Task _waiting;

	private readonly ILogger<BackgroundQueue> _logger;

	private readonly IServiceProvider _provider;

	private const string ExceptionLoggedKey = "BackgroundExceptionAlreadyLogged";

	public BackgroundQueue(ILogger<BackgroundQueue> logger, IServiceProvider provider)
	{
		Autodesk.Extensions.Check.IsNotNull(logger, "logger");
		Autodesk.Extensions.Check.IsNotNull(provider, "provider");
		_logger = logger;
		_provider = provider;
		_taskQueue = new AsyncProducerConsumerQueue<Task>();
		// The loop is started once here. Complete awaits this same task, so Complete returns only
		// after every queued item has been awaited.
		_waiting = Processing();
	}

	public void Add(Task val)
	{
		Autodesk.Extensions.Check.IsNotNull(val, "val");
		_taskQueue.Enqueue(val);
	}

	public async Task AddAsync(Task val)
	{
		Autodesk.Extensions.Check.IsNotNull(val, "val");
		await _taskQueue.EnqueueAsync(val).ConfigureAwait(continueOnCapturedContext: false);
	}

	public void AddScoped(Func<IServiceProvider, CancellationToken, Task> taskCreator)
	{
		Task scopedTask = Task.Run(async delegate
		{
			// Passing null means no caller is told when the creator starts. Any failure only
			// reaches the log.
			await RunScopedTask(null, taskCreator).ConfigureAwait(continueOnCapturedContext: false);
		});
		Add(scopedTask);
	}

	public async Task AddScopedAsync(Func<IServiceProvider, CancellationToken, Task> taskCreator)
	{
		TaskCompletionSource<bool> completionSource = new TaskCompletionSource<bool>();
		Task outerTask = Task.Run(async delegate
		{
			await RunScopedTask(completionSource, taskCreator).ConfigureAwait(continueOnCapturedContext: false);
		});
		await AddAsync(outerTask).ConfigureAwait(continueOnCapturedContext: false);
		// This resolves as soon as the scope exists and the creator is about to run, not when the
		// creator finishes. SetResult is called before the creator is awaited.
		await completionSource.Task.ConfigureAwait(continueOnCapturedContext: false);
	}

	private async Task RunScopedTask(TaskCompletionSource<bool> outerCompletionSource, Func<IServiceProvider, CancellationToken, Task> taskCreator)
	{
		Autodesk.Extensions.Check.IsNotNull(taskCreator, "taskCreator");
		using IServiceScope scope = _provider.CreateScope();
		try
		{
			outerCompletionSource?.SetResult(result: true);
			await taskCreator(scope.ServiceProvider, CancellationToken.None).ConfigureAwait(continueOnCapturedContext: false);
		}
		catch (Exception e) when (e is not OperationCanceledException && LogScopedFailure(e))
		{
			throw;
		}
	}

	private bool LogScopedFailure(Exception e)
	{
		if (!e.Data.Contains("BackgroundExceptionAlreadyLogged"))
		{
			_logger.WithCallSite().LogException("Failure during background operation", e);
		}
		e.Data["BackgroundExceptionAlreadyLogged"] = true;
		return false;
	}

	public async Task Complete()
	{
		_taskQueue.CompleteAdding();
		await _waiting.ConfigureAwait(continueOnCapturedContext: false);
	}

	private async Task Processing()
	{
		while (await _taskQueue.OutputAvailableAsync().ConfigureAwait(continueOnCapturedContext: false))
		{
			Task nextTask = await _taskQueue.DequeueAsync().ConfigureAwait(continueOnCapturedContext: false);
			try
			{
				await ProcessNextTask(nextTask).ConfigureAwait(continueOnCapturedContext: false);
			}
			catch
			{
			}
		}
	}

	private async Task ProcessNextTask(Task nextTask)
	{
		try
		{
			await nextTask.ConfigureAwait(continueOnCapturedContext: false);
		}
		catch (OperationCanceledException exception)
		{
			_logger.WithCallSite().LogDebugException("Background task cancelled", exception);
		}
		catch (Exception e)
		{
			if (!e.Data.Contains("BackgroundExceptionAlreadyLogged"))
			{
				_logger.WithCallSite().LogException("Failure during background task", e);
			}
		}
	}
}
