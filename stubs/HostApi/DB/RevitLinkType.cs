// Stand-in for the CAD host's data-model API: RevitLinkType, the type of a linked model.
namespace Autodesk.Revit.DB
{
    public class RevitLinkType : ElementType
    {
        /// <summary>Whether the link is managed by a scenario (set when the scenario sync links it).</summary>
        public bool ScenarioBased { get; set; }

        /// <summary>Unloaded for the current user only.</summary>
        public bool LocallyUnloaded { get; set; }

        public LinkedFileStatus Status { get; set; } = LinkedFileStatus.Loaded;

        public LinkedFileStatus GetLinkedFileStatus() => Status;

        public bool IsScenarioBasedRevitLink() => ScenarioBased;
    }
}
