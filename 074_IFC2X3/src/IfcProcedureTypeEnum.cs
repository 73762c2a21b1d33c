using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcProcedureTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcProcedureTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcProcedureTypeEnum(string enumName)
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

        public static readonly IfcProcedureTypeEnum USERDEFINED = new IfcProcedureTypeEnum("USERDEFINED");
        public static readonly IfcProcedureTypeEnum NOTDEFINED = new IfcProcedureTypeEnum("NOTDEFINED");
    }
}
