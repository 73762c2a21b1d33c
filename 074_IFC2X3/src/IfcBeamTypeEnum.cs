using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcBeamTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcBeamTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcBeamTypeEnum(string enumName)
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

        public static readonly IfcBeamTypeEnum USERDEFINED = new IfcBeamTypeEnum("USERDEFINED");
        public static readonly IfcBeamTypeEnum NOTDEFINED = new IfcBeamTypeEnum("NOTDEFINED");
    }
}
