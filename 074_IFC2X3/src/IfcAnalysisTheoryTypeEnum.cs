using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcAnalysisTheoryTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcAnalysisTheoryTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcAnalysisTheoryTypeEnum(string enumName)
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

        public static readonly IfcAnalysisTheoryTypeEnum USERDEFINED = new IfcAnalysisTheoryTypeEnum("USERDEFINED");
        public static readonly IfcAnalysisTheoryTypeEnum NOTDEFINED = new IfcAnalysisTheoryTypeEnum("NOTDEFINED");
    }
}
