using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcFootingTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcFootingTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcFootingTypeEnum(string enumName)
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

        public static readonly IfcFootingTypeEnum USERDEFINED = new IfcFootingTypeEnum("USERDEFINED");
        public static readonly IfcFootingTypeEnum NOTDEFINED = new IfcFootingTypeEnum("NOTDEFINED");
    }
}
