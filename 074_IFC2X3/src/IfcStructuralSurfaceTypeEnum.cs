using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcStructuralSurfaceTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcStructuralSurfaceTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcStructuralSurfaceTypeEnum(string enumName)
        {
            this.ename = enumName;
        }

        public override void WriteToP21(System.IO.StreamWriter writer)
        {
            writer.Write("." + this.ename + ".");
        }

        public override string ToString()
        {
            return this.ename;
        }

        public static readonly IfcStructuralSurfaceTypeEnum USERDEFINED = new IfcStructuralSurfaceTypeEnum("USERDEFINED");
        public static readonly IfcStructuralSurfaceTypeEnum NOTDEFINED = new IfcStructuralSurfaceTypeEnum("NOTDEFINED");
    }
}
