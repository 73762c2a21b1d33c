using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcHeatExchangerTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcHeatExchangerTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcHeatExchangerTypeEnum(string enumName)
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

        public static readonly IfcHeatExchangerTypeEnum USERDEFINED = new IfcHeatExchangerTypeEnum("USERDEFINED");
        public static readonly IfcHeatExchangerTypeEnum NOTDEFINED = new IfcHeatExchangerTypeEnum("NOTDEFINED");
    }
}
