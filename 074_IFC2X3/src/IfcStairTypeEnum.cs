using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcStairTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcStairTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcStairTypeEnum(string enumName)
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

        public static readonly IfcStairTypeEnum USERDEFINED = new IfcStairTypeEnum("USERDEFINED");
        public static readonly IfcStairTypeEnum NOTDEFINED = new IfcStairTypeEnum("NOTDEFINED");
    }
}
