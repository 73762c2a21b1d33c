// Stand-in for the CAD host's data-model API: DocumentReadyToSaveToCentralEventArgs, raised at each stage of a save to central.
using System;

namespace Autodesk.Revit.DB.Events
{
    public class DocumentReadyToSaveToCentralEventArgs : EventArgs
    {
        public DocumentReadyToSaveToCentralEventArgs(Document document, SaveToCentralStage stage, Guid latestEpisodeGuid, int latestModelVersion)
        {
            Document = document;
            SaveToCentralStage = stage;
            LatestEpisodeGuid = latestEpisodeGuid;
            LatestModelVersion = latestModelVersion;
        }

        public Document Document { get; }

        public RevitAPIEventStatus Status { get; set; } = RevitAPIEventStatus.Succeeded;

        public SaveToCentralStage SaveToCentralStage { get; }

        /// <summary>The episode and version of the central model the save starts from.</summary>
        public Guid LatestEpisodeGuid { get; }

        public int LatestModelVersion { get; }

        /// <summary>A resource the add-in hands the save to go with the new version.</summary>
        public string ExtraResource { get; set; }

        public bool IsSaveToCentralAborted { get; private set; }

        public void AbortSaveToCentral() => IsSaveToCentralAborted = true;
    }
}
