using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcTankTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcTankTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcTankTypeEnum(string enumName)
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

        public static readonly IfcTankTypeEnum USERDEFINED = new IfcTankTypeEnum("USERDEFINED");
        public static readonly IfcTankTypeEnum NOTDEFINED = new IfcTankTypeEnum("NOTDEFINED");
    }
}
