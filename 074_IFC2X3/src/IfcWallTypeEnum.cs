using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcWallTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcWallTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcWallTypeEnum(string enumName)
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

        public static readonly IfcWallTypeEnum USERDEFINED = new IfcWallTypeEnum("USERDEFINED");
        public static readonly IfcWallTypeEnum NOTDEFINED = new IfcWallTypeEnum("NOTDEFINED");
    }
}
