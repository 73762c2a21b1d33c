// Stand-in for the steel host's geometry COM library: the coordinate-system interface.
namespace DSCGEOMCOMLib
{
    public interface ICS3d
    {
        Point3d Origin { get; set; }
        Vector3d XAxis { get; set; }
        Vector3d YAxis { get; set; }
        Vector3d ZAxis { get; set; }
        Matrix3d Matrix3d { get; set; }
        void RotateCSAroundX(double AngleVal);
        void RotateCSAroundY(double AngleVal);
        void RotateCSAroundZ(double AngleVal);
        void TranslateCS(Vector3d TranslationVect);
        void ChangeCS2XY();
        void setFrom(CS3d targetCS);
    }
}
