using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcProjectOrderRecordTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcProjectOrderRecordTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcProjectOrderRecordTypeEnum(string enumName)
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

        public static readonly IfcProjectOrderRecordTypeEnum USERDEFINED = new IfcProjectOrderRecordTypeEnum("USERDEFINED");
        public static readonly IfcProjectOrderRecordTypeEnum NOTDEFINED = new IfcProjectOrderRecordTypeEnum("NOTDEFINED");
    }
}
