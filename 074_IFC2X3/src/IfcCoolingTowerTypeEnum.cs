using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcCoolingTowerTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcCoolingTowerTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcCoolingTowerTypeEnum(string enumName)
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

        public static readonly IfcCoolingTowerTypeEnum USERDEFINED = new IfcCoolingTowerTypeEnum("USERDEFINED");
        public static readonly IfcCoolingTowerTypeEnum NOTDEFINED = new IfcCoolingTowerTypeEnum("NOTDEFINED");
    }
}
