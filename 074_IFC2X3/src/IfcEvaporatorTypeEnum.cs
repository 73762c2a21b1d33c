using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcEvaporatorTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcEvaporatorTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcEvaporatorTypeEnum(string enumName)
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

        public static readonly IfcEvaporatorTypeEnum USERDEFINED = new IfcEvaporatorTypeEnum("USERDEFINED");
        public static readonly IfcEvaporatorTypeEnum NOTDEFINED = new IfcEvaporatorTypeEnum("NOTDEFINED");
    }
}
