namespace TrimmerConnection
{
    /// <summary>
    /// The pack plate page of the base-cleat trimmer connection.
    /// </summary>
    public class PackerBasePage : JointPropertiesPage
    {
        public PackerBasePage() : base("HPlateThickness", "HPlateWidth", "HPlateEndDistance", "HPlateHoleDia")
        {
        }
    }
}
