using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcSpaceHeaterTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcSpaceHeaterTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcSpaceHeaterTypeEnum(string enumName)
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

        public static readonly IfcSpaceHeaterTypeEnum USERDEFINED = new IfcSpaceHeaterTypeEnum("USERDEFINED");
        public static readonly IfcSpaceHeaterTypeEnum NOTDEFINED = new IfcSpaceHeaterTypeEnum("NOTDEFINED");
    }
}
