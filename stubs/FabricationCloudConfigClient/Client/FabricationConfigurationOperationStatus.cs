// Stand-in for the fabrication configuration cloud client: FabricationConfigurationOperationStatus, progress of an upload or download.
namespace Autodesk.Revit.Fabrication.Cloud.Configuration.Client
{
    public class FabricationConfigurationOperationStatus
    {
        public long TotalFiles { get; set; }
        public int CurrentFile { get; set; }
    }
}
