namespace TrimmerConnection
{
    /// <summary>
    /// The setting-out page of the first secondary member of the double trimmer connection.
    /// </summary>
    public class SettingOut1DoublePage : JointPropertiesPage
    {
        public SettingOut1DoublePage() : base("SecEndSetout", "Clearance", "EndDist")
        {
        }
    }
}
