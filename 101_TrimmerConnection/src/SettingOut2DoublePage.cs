namespace TrimmerConnection
{
    /// <summary>
    /// The setting-out page of the second secondary member of the double trimmer connection.
    /// </summary>
    public class SettingOut2DoublePage : JointPropertiesPage
    {
        public SettingOut2DoublePage() : base("SecEndSetout2", "Clearance2", "EndDist2")
        {
        }
    }
}
