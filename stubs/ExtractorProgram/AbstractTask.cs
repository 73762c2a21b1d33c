// Stand-in for the model extractor program's libraries: AbstractTask, the base of the extractor's tasks: the context and the reports a task makes.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.ExtractorUtility.Progress;
using Autodesk.Revit.DB;
using ViewType = ExtractorToolkitInterop.ViewType;
using log4net;

namespace Autodesk.ExtractorUtility
{
    public abstract class AbstractTask : IProgressReceiver
    {
        protected AbstractTask(TaskContext context, string description)
        {
            Context = context;
            Description = description;
            Log = LogManager.GetLogger(GetType());
        }

        public string Description { get; }
        public TaskContext Context { get; }
        public ExtractorOptions Options => Context.Options;
        public Document Document => Context.Document;
        public IndexJson IndexJSON => Context.IndexJSON;
        public ExtractionFolders Folders => Context.Folders;
        protected ILog Log { get; }
        public double Progress { get; private set; }

        public abstract bool IsEnabled();

        public abstract void Run();

        public void OnProgressChanged(double progress) => Progress = progress;

        protected void ReportPartError(string message, ErrorCodes code) => Context.Parts.Add($"error {code}: {message}");

        protected void ReportPartComplete(string filePath, KeyValuePair<string, string> role) => Context.Parts.Add($"complete {role.Key}/{role.Value}: {filePath}");

        protected void ReportPartStatusChanged(StatusReportMsg status) => Context.IPCClient.SendMessage(MessageFactory.ToJson(status), false);

        protected void On2DExportFailed() => Context.Parts.Add("2D export failed");

        protected void Save2DViewError(View2DInformation view, string error, string viewName)
        {
            view.Errors.Add(error);
            Log.Error(error);
        }

        protected void ReportExportExceptionMsg(View2DInformation view)
        {
            foreach (string error in view.Errors)
                Context.IPCClient.SendMessage(MessageFactory.ToJson(new StatusReportMsg { Message = error }), false);
        }

        /// <summary>A small PNG beside the view's file.</summary>
        protected void GenerateThumbnail(View2DInformation view)
        {
            string folder = Path.GetDirectoryName(view.FilePath);
            if (!string.IsNullOrEmpty(folder) && Directory.Exists(folder))
                File.WriteAllBytes(Path.ChangeExtension(view.FilePath, ".png"), new byte[] { 0x89, 0x50, 0x4E, 0x47, 0x0D, 0x0A, 0x1A, 0x0A });
        }

        /// <summary>The 2D views of the document (plans, sections, drafting views, sheets) the filter keeps, each with its output folder.</summary>
        protected IEnumerable<KeyValuePair<ElementId, string>> List2DViewIdsForPublish(Func<ElementId, int, bool> filter) =>
            new FilteredElementCollector(Document).OfClass(typeof(View)).Cast<View>()
                .Where(v => !(v is View3D) && !v.IsTemplate).Select(v => v.Id).OrderBy(id => id.Value)
                .Where(filter).Select(id => new KeyValuePair<ElementId, string>(id, Path.Combine(Options.outdirRoot, id.Value.ToString()))).ToList();

        protected void Add2DViewInformation(View view, string filePath)
        {
            if (view == null) return;
            Context.ViewsInformation.Add(new View2DInformation
            {
                Id = view.Id.Value, UniqueId = view.UniqueId, Name = view.Name, FilePath = filePath,
                ViewType = view is ViewSection ? ViewType.Section : view is ViewSheet ? ViewType.Sheet : view is ViewDrafting ? ViewType.Drafting : ViewType.FloorPlan
            });
        }
    }
}
