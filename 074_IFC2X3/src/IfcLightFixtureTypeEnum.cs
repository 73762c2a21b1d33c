using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcLightFixtureTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcLightFixtureTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcLightFixtureTypeEnum(string enumName)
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

        public static readonly IfcLightFixtureTypeEnum USERDEFINED = new IfcLightFixtureTypeEnum("USERDEFINED");
        public static readonly IfcLightFixtureTypeEnum NOTDEFINED = new IfcLightFixtureTypeEnum("NOTDEFINED");
    }
}
