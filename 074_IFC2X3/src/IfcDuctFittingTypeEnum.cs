using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcDuctFittingTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcDuctFittingTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcDuctFittingTypeEnum(string enumName)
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

        public static readonly IfcDuctFittingTypeEnum USERDEFINED = new IfcDuctFittingTypeEnum("USERDEFINED");
        public static readonly IfcDuctFittingTypeEnum NOTDEFINED = new IfcDuctFittingTypeEnum("NOTDEFINED");
    }
}
