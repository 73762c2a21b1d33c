using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcTendonTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcTendonTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcTendonTypeEnum(string enumName)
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

        public static readonly IfcTendonTypeEnum USERDEFINED = new IfcTendonTypeEnum("USERDEFINED");
        public static readonly IfcTendonTypeEnum NOTDEFINED = new IfcTendonTypeEnum("NOTDEFINED");
    }
}
