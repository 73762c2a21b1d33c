// Stand-in for the steel host's geometry COM library: the extra data of a polygon vertex (straight edge when Radius is 0).
namespace DSCGEOMCOMLib
{
    public class vertexInfo
    {
        public double Radius { get; set; }
    }
}
