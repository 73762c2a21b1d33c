using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcBoilerTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcBoilerTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcBoilerTypeEnum(string enumName)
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

        public static readonly IfcBoilerTypeEnum USERDEFINED = new IfcBoilerTypeEnum("USERDEFINED");
        public static readonly IfcBoilerTypeEnum NOTDEFINED = new IfcBoilerTypeEnum("NOTDEFINED");
    }
}
