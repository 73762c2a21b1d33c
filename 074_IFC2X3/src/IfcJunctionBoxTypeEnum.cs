using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcJunctionBoxTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcJunctionBoxTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcJunctionBoxTypeEnum(string enumName)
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

        public static readonly IfcJunctionBoxTypeEnum USERDEFINED = new IfcJunctionBoxTypeEnum("USERDEFINED");
        public static readonly IfcJunctionBoxTypeEnum NOTDEFINED = new IfcJunctionBoxTypeEnum("NOTDEFINED");
    }
}
