/*
 * Holds one reference model to be synced from a scenario: its identity, its source, its format,
 * its placement transform and its geo scales. The worker fills one of these for each Revit model
 * or each listed representation and passes the list to SyncWithScenarioImpl.
 */
using Autodesk.Revit.DB;

namespace Autodesk.Revit.Addin.FormaOpenIn.UI.SyncWithScenarioDetails
{
    internal sealed class ScenarioRefModelInfo
    {
        public ScenarioRefModelInfo()
        {
            // Identity is the default, so a model with no usable geolocation is placed without
            // offset. GeoScale and GeoScaleZ instead stay at 0 unless they are set.
            InitialTransform = Transform.Identity;
        }

        public string ScenarioModelId { get; set; }
        public string ScenarioModelVersion { get; set; }
        public string ScenarioModelType { get; set; }
        public string ModelUrn { get; set; }
        public string ProjectId { get; set; }
        public string DataSource { get; set; }
        public string DisplayName { get; set; }
        public Transform InitialTransform { get; set; }
        public double GeoScale { get; set; }
        public double GeoScaleZ { get; set; }
        public RefModelFormat Format { get; set; }
        public bool IsDrawable { get; set; } = true;
        public bool AutoUpdate { get; set; } = true;
        public string Attributions { get; set; } = string.Empty;
        public FCC.FormaConnected.ScenarioRepresentation? TiledRepresentation { get; set; }
    }
}
