using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcStructuralCurveTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcStructuralCurveTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcStructuralCurveTypeEnum(string enumName)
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

        public static readonly IfcStructuralCurveTypeEnum USERDEFINED = new IfcStructuralCurveTypeEnum("USERDEFINED");
        public static readonly IfcStructuralCurveTypeEnum NOTDEFINED = new IfcStructuralCurveTypeEnum("NOTDEFINED");
    }
}
