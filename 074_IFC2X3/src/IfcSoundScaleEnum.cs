using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcSoundScaleEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcSoundScaleEnum : BaseType
    {
        private readonly string ename;

        private IfcSoundScaleEnum(string enumName)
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

        public static readonly IfcSoundScaleEnum NOTDEFINED = new IfcSoundScaleEnum("NOTDEFINED");
    }
}
