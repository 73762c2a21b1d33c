// Stand-in for the steel automation COM library: the interface of a joint (a connection object driven by a rule).
namespace AstSTEELAUTOMATIONLib
{
    public interface IJoint : IAstObject
    {
        AstObjectsArr InputObjects { get; set; }
        AstObjectsArr CreatedObjects { get; set; }
        AstObjectsArr CreateObjectsArray();
        RulePage CreateRulePage();
        BoltHoleDefinition CreateBoltHoleParameter();
        plate CreatePlatePoly(Role role, IAugPolygon3d contour, double thickness);
        plate CreatePlateRectangular(Role role, double length, double width, double thickness, ICS3d cs);
        StraightBeam CreateStraightBeam(string sectionClass, string sectionName, Role role, IPoint3d start, IPoint3d end, ICS3d cs);
        Bolt CreateBoltInfinitMid(Role role, string grade, string boltSet, double dx, double dy, double nx, double ny, double diameter, ICS3d cs);
        Weld CreateWeld(Role role, eWeldType type, double thickness, IPoint3d point, ICS3d cs);
        void DisplayStringMessage(string message, bool modal);
        void SaveData(IRule rule);
        void LoadData(IRule rule);
        void UpdateDrivenConstruction();
    }
}
