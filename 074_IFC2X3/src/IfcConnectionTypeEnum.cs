using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcConnectionTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcConnectionTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcConnectionTypeEnum(string enumName)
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

        public static readonly IfcConnectionTypeEnum USERDEFINED = new IfcConnectionTypeEnum("USERDEFINED");
        public static readonly IfcConnectionTypeEnum NOTDEFINED = new IfcConnectionTypeEnum("NOTDEFINED");
    }
}
