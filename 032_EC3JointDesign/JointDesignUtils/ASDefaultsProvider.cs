namespace JointDesignUtils
{
    /// <summary>The steel host's default values (class id and name), read through its database access.</summary>
    public class ASDefaultsProvider
    {
        private readonly DSCODBCCOMLib.OdbcUtils m_utils = new DSCODBCCOMLib.OdbcUtils();

        public static ASDefaultsProvider Instance { get; } = new ASDefaultsProvider();

        public string GetDefaultString(int defaultClass, string name) { return m_utils.GetDefaultString(defaultClass, name); }
        public int GetDefaultInt(int defaultClass, string name) { return m_utils.GetDefaultInt(defaultClass, name); }
        public double GetDefaultDouble(int defaultClass, string name) { return m_utils.GetDefaultDouble(defaultClass, name); }
    }
}
