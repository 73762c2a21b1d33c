using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcRoofTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcRoofTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcRoofTypeEnum(string enumName)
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

        public static readonly IfcRoofTypeEnum USERDEFINED = new IfcRoofTypeEnum("USERDEFINED");
        public static readonly IfcRoofTypeEnum NOTDEFINED = new IfcRoofTypeEnum("NOTDEFINED");
    }
}
