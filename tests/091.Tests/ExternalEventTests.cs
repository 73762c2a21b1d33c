/*
 * Checks how work reaches the host's API context. ApiUtils.EnsureApiContext queues work until
 * ExternalEvent.RunPending runs it, or runs it at once when already inside. ExternalEventsManager
 * spreads workers over a pool of ten events, and a failing worker is logged to DebugWarnings while
 * its event is freed. ApiContextAccessor passes a worker's exception back through the returned
 * task.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Threading.Tasks;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.UI;
using UserInterfaceUtility.Framework;
using UserInterfaceUtility.Framework.APIHandlers;
using Xunit;

// External events are process-wide in the host, so these tests run one at a time.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>Work handed to the host from outside its API context, run when the host runs pending external events.</summary>
public class ExternalEventTests
{
    /// <summary>
    /// Records its name in the shared list when it runs; the name "fails" makes it throw first, so
    /// the list holds only workers that succeeded.
    /// </summary>
    private sealed class Worker : IExternalEventWorker
    {
        private readonly string m_name;
        private readonly List<string> m_ran;
        internal Worker(string name, List<string> ran) { m_name = name; m_ran = ran; }
        public string GetName() => m_name;
        public void Execute(UIApplication revitApp)
        {
            if (m_name == "fails") throw new InvalidOperationException("worker failed");
            m_ran.Add(m_name);
        }
    }

    [Fact]
    public async Task WorkQueuedOutsideTheApiContextRunsWhenTheHostRunsExternalEvents()
    {
        var uiApp = new UIApplication(new Application());

        Task<bool> inContext = ApiUtils.EnsureApiContext(app => app.Application.IsInAPIContext());

        Assert.False(inContext.IsCompleted);
        // RunPending returns how many events it ran; here it is only the one queued check, which
        // then reports being inside the API context.
        Assert.Equal(1, ExternalEvent.RunPending(uiApp));
        Assert.True(await inContext);
    }

    [Fact]
    public void WorkInsideTheApiContextRunsAtOnce()
    {
        var uiApp = new UIApplication(new Application());
        // The inner call runs inside the outer work's API context, so its task has already
        // completed by the time the outer task holds it.
        Task<Task<int>> nested = ApiUtils.EnsureApiContext(app => ApiUtils.EnsureApiContext(_ => 42));

        ExternalEvent.RunPending(uiApp);

        Assert.True(nested.Result.IsCompleted);
        Assert.Equal(42, nested.Result.Result);
    }

    [Fact]
    public void WorkBeyondTheTenPooledEventsWaitsAndRunsAfterAnEventIsFree()
    {
        var uiApp = new UIApplication(new Application());
        var manager = new ExternalEventsManager();
        manager.RegisterHandlers();
        var ran = new List<string>();

        // Execute accepts all eleven workers even though only ten events exist; the eleventh waits
        // for a free one.
        for (int i = 1; i <= 11; i++)
            Assert.True(manager.Execute(new Worker("w" + i, ran)));

        // The first run handles the ten pooled events in submission order; the eleventh worker
        // runs on the next call, once an event has been freed.
        Assert.Equal(10, ExternalEvent.RunPending(uiApp));
        Assert.Equal(Enumerable.Range(1, 10).Select(i => "w" + i), ran);
        Assert.Equal(1, ExternalEvent.RunPending(uiApp));
        Assert.Equal("w11", ran.Last());
        manager.Destroy();
    }

    [Fact]
    public void AFailingWorkerIsReportedAndItsEventGoesBackToThePool()
    {
        var uiApp = new UIApplication(new Application());
        var manager = new ExternalEventsManager();
        manager.RegisterHandlers();
        var ran = new List<string>();

        manager.Execute(new Worker("fails", ran));
        ExternalEvent.RunPending(uiApp);
        manager.Execute(new Worker("after", ran));
        // "after" runs on this second call, which shows that the event used by the failing worker
        // went back to the pool.
        ExternalEvent.RunPending(uiApp);

        Assert.Contains(Application.DebugWarnings, w => w.Contains("fails") && w.Contains("worker failed"));
        Assert.Equal(new[] { "after" }, ran);
        manager.Destroy();
    }

    [Fact]
    public async Task AccessorHandsTheWorkersExceptionToTheCaller()
    {
        var uiApp = new UIApplication(new Application());
        var accessor = new ApiContextAccessor(new Autodesk.Revit.DB.AddInId(Guid.NewGuid()));

        Task<int> task = accessor.ExecuteInApiContext<int>(_ => throw new ArgumentException("bad input"));
        // The host's idle loop: the accessor raises its event from another thread.
        for (int i = 0; i < 100 && !task.IsCompleted; i++)
        {
            ExternalEvent.RunPending(uiApp);
            await Task.Delay(20);
        }

        // The worker's ArgumentException reaches the awaiting caller unchanged, message included.
        Assert.Equal("bad input", (await Assert.ThrowsAsync<ArgumentException>(() => task)).Message);
        accessor.Destroy();
    }
}
