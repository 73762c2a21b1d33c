using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcAnalysisModelTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcAnalysisModelTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcAnalysisModelTypeEnum(string enumName)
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

        public static readonly IfcAnalysisModelTypeEnum USERDEFINED = new IfcAnalysisModelTypeEnum("USERDEFINED");
        public static readonly IfcAnalysisModelTypeEnum NOTDEFINED = new IfcAnalysisModelTypeEnum("NOTDEFINED");
    }
}
