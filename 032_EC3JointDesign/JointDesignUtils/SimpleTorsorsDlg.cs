namespace JointDesignUtils
{
    /// <summary>The property page of a joint's single (simple) load case.</summary>
    public class SimpleTorsorsDlg : TorsorsDlg
    {
        public SimpleTorsorsDlg(bool detailed) : base(detailed) { }
    }
}
