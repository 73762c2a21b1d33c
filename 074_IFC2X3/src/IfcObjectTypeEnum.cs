using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcObjectTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcObjectTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcObjectTypeEnum(string enumName)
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

        public static readonly IfcObjectTypeEnum USERDEFINED = new IfcObjectTypeEnum("USERDEFINED");
        public static readonly IfcObjectTypeEnum NOTDEFINED = new IfcObjectTypeEnum("NOTDEFINED");
    }
}
