namespace TrimmerConnection
{
    /// <summary>
    /// The pack plate page of the trimmer connection: the plate used when the table names none.
    /// </summary>
    public class PackerPage : JointPropertiesPage
    {
        public PackerPage() : base("HPlateThickness", "HPlateWidth", "HPlateEndDistance", "HPlateHoleDia")
        {
        }
    }
}
