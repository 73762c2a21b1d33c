// Stands in for the association engine library: BoundingBox, an element's extent in a referenced model.
namespace LightboxCore.Model
{
    public class BoundingBox
    {
        public class Point
        {
            public double x { get; set; }
            public double y { get; set; }
            public double z { get; set; }
        }

        public Point Min { get; set; } = new Point();
        public Point Max { get; set; } = new Point();
    }
}
