// Stand-in for the CAD host's data-model API: CameraInfo, the camera of an exported 3D view.
namespace Autodesk.Revit.DB
{
    public class CameraInfo : APIObject
    {
        public double HorizontalExtent { get; set; }
        public double VerticalExtent { get; set; }
        public double UpOffset { get; set; }
        public double RightOffset { get; set; }
        public double TargetDistance { get; set; }
        public double NearDistance { get; set; }
        public double FarDistance { get; set; }
        public bool IsPerspective { get; set; }
    }
}
