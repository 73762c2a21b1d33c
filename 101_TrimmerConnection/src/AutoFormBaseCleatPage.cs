namespace TrimmerConnection
{
    /// <summary>
    /// The formed-end page of the base-cleat trimmer connection: forming direction and bolt layout.
    /// </summary>
    public class AutoFormBaseCleatPage : JointPropertiesPage
    {
        public AutoFormBaseCleatPage() : base("AutoFormDirection", "BoltArrangement", "TypePBoltDiameter", "TypePBoltCentres", "TypeWNumberOfBolts")
        {
        }
    }
}
