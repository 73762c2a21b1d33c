using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcCooledBeamTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcCooledBeamTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcCooledBeamTypeEnum(string enumName)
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

        public static readonly IfcCooledBeamTypeEnum USERDEFINED = new IfcCooledBeamTypeEnum("USERDEFINED");
        public static readonly IfcCooledBeamTypeEnum NOTDEFINED = new IfcCooledBeamTypeEnum("NOTDEFINED");
    }
}
