using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcSpaceTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcSpaceTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcSpaceTypeEnum(string enumName)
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

        public static readonly IfcSpaceTypeEnum USERDEFINED = new IfcSpaceTypeEnum("USERDEFINED");
        public static readonly IfcSpaceTypeEnum NOTDEFINED = new IfcSpaceTypeEnum("NOTDEFINED");
    }
}
