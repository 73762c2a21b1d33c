using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcOutletTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcOutletTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcOutletTypeEnum(string enumName)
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

        public static readonly IfcOutletTypeEnum USERDEFINED = new IfcOutletTypeEnum("USERDEFINED");
        public static readonly IfcOutletTypeEnum NOTDEFINED = new IfcOutletTypeEnum("NOTDEFINED");
    }
}
