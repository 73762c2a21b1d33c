using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcLampTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcLampTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcLampTypeEnum(string enumName)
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

        public static readonly IfcLampTypeEnum USERDEFINED = new IfcLampTypeEnum("USERDEFINED");
        public static readonly IfcLampTypeEnum NOTDEFINED = new IfcLampTypeEnum("NOTDEFINED");
    }
}
