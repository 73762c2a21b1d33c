using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcBuildingElementProxyTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcBuildingElementProxyTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcBuildingElementProxyTypeEnum(string enumName)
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

        public static readonly IfcBuildingElementProxyTypeEnum USERDEFINED = new IfcBuildingElementProxyTypeEnum("USERDEFINED");
        public static readonly IfcBuildingElementProxyTypeEnum NOTDEFINED = new IfcBuildingElementProxyTypeEnum("NOTDEFINED");
    }
}
