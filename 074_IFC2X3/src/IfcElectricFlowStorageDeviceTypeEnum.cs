/*
 * Models a closed set of named values written as enumeration tokens in P21 output. The constructor
 * is private, so the two static fields are the only values callers can obtain. ToString returns
 * the bare name, and WriteToP21 adds the surrounding dots.
 */
using EbInstanceModel;

namespace IFC2X3
{
    /// <summary>
    /// Enumeration IfcElectricFlowStorageDeviceTypeEnum: the static fields are its only instances, written in the dotted form (.NAME.).
    /// </summary>
    public class IfcElectricFlowStorageDeviceTypeEnum : BaseType
    {
        private readonly string ename;

        private IfcElectricFlowStorageDeviceTypeEnum(string enumName)
        {
            this.ename = enumName;
        }

        public override void WriteToP21(System.IO.StreamWriter writer)
        {
            // USERDEFINED is emitted as .USERDEFINED. with no quoting, separator or newline added.
            writer.Write("." + this.ename + ".");
        }

        public override string ToString()
        {
            return this.ename;
        }

        public static readonly IfcElectricFlowStorageDeviceTypeEnum USERDEFINED = new IfcElectricFlowStorageDeviceTypeEnum("USERDEFINED");
        public static readonly IfcElectricFlowStorageDeviceTypeEnum NOTDEFINED = new IfcElectricFlowStorageDeviceTypeEnum("NOTDEFINED");
    }
}
