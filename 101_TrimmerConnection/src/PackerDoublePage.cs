namespace TrimmerConnection
{
    /// <summary>
    /// The pack plate page of the double trimmer connection.
    /// </summary>
    public class PackerDoublePage : JointPropertiesPage
    {
        public PackerDoublePage() : base("HPlateThickness", "HPlateWidth", "HPlateEndDistance", "HPlateHoleDia")
        {
        }
    }
}
