using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcPipeFittingTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcPipeFittingTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcPipeFittingTypeEnum(string enumName)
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

        public static readonly IfcPipeFittingTypeEnum USERDEFINED = new IfcPipeFittingTypeEnum("USERDEFINED");
        public static readonly IfcPipeFittingTypeEnum NOTDEFINED = new IfcPipeFittingTypeEnum("NOTDEFINED");
    }
}
