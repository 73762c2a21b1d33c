/*
 * Chooses the share of 2D views that one worker process will export, using round-robin over the
 * publishable view list. The constructor rejects runs with a single process. Run skips the master
 * process (ClientType 0) and clears the shared Context.ViewsInformation. It then adds only the
 * views whose position modulo the number of child processes equals this child's zero-based index,
 * and logs the chosen IDs.
 */
using System;
using System.Linq;
using Autodesk.ExtractorUtility;
using Autodesk.Revit.DB;

namespace Autodesk.RevitExtractor.Task
{
    /// <summary>
    /// This task distribute 2D view sheets between worker processes (RVTClient)
    /// </summary>
    internal sealed class Map2dViewListTask : AbstractTask
    {
        public Map2dViewListTask(TaskContext context)
            : base(context, "Distribute 2D sheets workload between worker processes.")
        {
            if (Context.Options.ProcessNum == 1)
            {
                throw new InvalidOperationException($"This task can only be created when more than one child process is running.");
            }
        }

        public override bool IsEnabled() { return true; }

        public override void Run()
        {
            if (Context.Options.ProcessNum == 1 || Context.Options.ClientType == 0)
            {
                Log.Info($"Skip {nameof(Map2dViewListTask)} for client #{Context.Options.ClientType} of {Context.Options.ProcessNum}");
                return;
            }

            /*
             * Mapping for Revit.Option.ProcessNum = 3
             * iter     ProcessNum      ClientType      AppId
             * 0        3               1               Revit.Application.0
             * 1        3               2               Revit.Application.1
             * 2        3               0               Revit.Application.2
             * 3        3               1               Revit.Application.3
             * 4        3               2               Revit.Application.4
             */
            var childProcessNum = Context.Options.ProcessNum - 1;
            // Child ClientType values 1 to ProcessNum-1 become indexes 0 to childProcessNum-1;
            // with ProcessNum 3, client 2 gets index 1 and takes views at positions 1, 3, 5 and so
            // on.
            var currentChildProcessIndex = Context.Options.ClientType - 1;

            // Cleared first so that this client ends up holding only the views added by the loop
            // below.
            Context.ViewsInformation.Clear();
            foreach (var eleId in List2DViewIdsForPublish((id, index) => index % childProcessNum == currentChildProcessIndex))
            {
                Add2DViewInformation(Document.GetElement(eleId.Key) as View, eleId.Value);
            }

            // The positional Where keeps at most the first 100 IDs so the log line stays bounded.
            var processedViewIds = string.Join(", ", Context.Get2DViews().Select(vi2d => vi2d.Id.ToString()).Where((id, index) => index < 100));
            Log.Info($"2D view IDs to be exported by client #{Context.Options.ClientType} (limited to the first 100): {processedViewIds}");
        }
    }
}
