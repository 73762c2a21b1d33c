using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcOccupantTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcOccupantTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcOccupantTypeEnum(string enumName)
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

        public static readonly IfcOccupantTypeEnum USERDEFINED = new IfcOccupantTypeEnum("USERDEFINED");
        public static readonly IfcOccupantTypeEnum NOTDEFINED = new IfcOccupantTypeEnum("NOTDEFINED");
    }
}
