using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcUnitaryEquipmentTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcUnitaryEquipmentTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcUnitaryEquipmentTypeEnum(string enumName)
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

        public static readonly IfcUnitaryEquipmentTypeEnum USERDEFINED = new IfcUnitaryEquipmentTypeEnum("USERDEFINED");
        public static readonly IfcUnitaryEquipmentTypeEnum NOTDEFINED = new IfcUnitaryEquipmentTypeEnum("NOTDEFINED");
    }
}
