// Stand-in for the visual-programming host's node types: the camera of a Watch3D node.
namespace Watch3DNodeModels
{
    public class Watch3DCamera
    {
        public double EyeX { get; set; }
        public double EyeY { get; set; }
        public double EyeZ { get; set; }
        public double LookX { get; set; }
        public double LookY { get; set; }
        public double LookZ { get; set; }
    }
}
