/*
 * Tests SteelHeart's heartbeat. In a worker process each beat adds a progress mark, and after too
 * many beats without a life sign the heart stops and reports a "Heart" analytics event carrying
 * the machine performance factor. In the primary process StartBeating adds no marks.
 */
using System.Diagnostics;
using System.Linq;
using System.Threading;
using Autodesk.Revit.DB;
using Autodesk.SteelConnectionsDB;
using Autodesk.SteelConnectionsDB.Utils;
using Xunit;
using HostApplication = Autodesk.Revit.ApplicationServices.Application;

[Collection("steel model")]
public class SteelHeartTests
{
    [Fact]
    public void AWorkersHeartMarksProgressAndStopsAfterTooManyMissedBeats()
    {
        SteelHeart heart = SteelHeart.Instance;
        int marksBefore = WorkerProgressNotifier.ProgressMarks;
        // The flag is static, so it is reset in finally to keep later tests in the primary-process
        // mode.
        HostApplication.IsWorkerProcess = true;
        try
        {
            heart.InternalLifeSignFactor = 2;
            heart.MachinePerformanceFactor = 1;
            heart.StartBeating();

            // three beats of 200 ms go by without a life sign: the heart stops and says so
            var clock = Stopwatch.StartNew();
            // Polls every 50 ms for the event, for at most 5 s, instead of waiting a fixed time.
            while (clock.ElapsedMilliseconds < 5000 && !SteelADPAnalytics.Instance.Collected.Any(e => e.EventName == "Heart"))
                Thread.Sleep(50);
            heart.StopBeating();

            var stopped = SteelADPAnalytics.Instance.Collected.Single(e => e.EventName == "Heart");
            Assert.Equal("1", stopped.Data["SteelHeartMachinePerformanceFactor"]);
            // At least three beats ran before the heart stopped, and each left a mark.
            Assert.True(WorkerProgressNotifier.ProgressMarks - marksBefore >= 3);
        }
        finally
        {
            HostApplication.IsWorkerProcess = false;
        }
    }

    [Fact]
    public void ThePrimaryProcessHasNoHeartbeat()
    {
        int marksBefore = WorkerProgressNotifier.ProgressMarks;
        SteelHeart.Instance.StartBeating();
        // The 300 ms wait is longer than one 200 ms beat, so a running heartbeat would have left
        // at least one mark.
        Thread.Sleep(300);
        Assert.Equal(marksBefore, WorkerProgressNotifier.ProgressMarks);
    }
}
