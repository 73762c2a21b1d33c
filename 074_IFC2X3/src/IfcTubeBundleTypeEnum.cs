using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcTubeBundleTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcTubeBundleTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcTubeBundleTypeEnum(string enumName)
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

        public static readonly IfcTubeBundleTypeEnum USERDEFINED = new IfcTubeBundleTypeEnum("USERDEFINED");
        public static readonly IfcTubeBundleTypeEnum NOTDEFINED = new IfcTubeBundleTypeEnum("NOTDEFINED");
    }
}
