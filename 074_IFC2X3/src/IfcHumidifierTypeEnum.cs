using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcHumidifierTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcHumidifierTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcHumidifierTypeEnum(string enumName)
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

        public static readonly IfcHumidifierTypeEnum USERDEFINED = new IfcHumidifierTypeEnum("USERDEFINED");
        public static readonly IfcHumidifierTypeEnum NOTDEFINED = new IfcHumidifierTypeEnum("NOTDEFINED");
    }
}
