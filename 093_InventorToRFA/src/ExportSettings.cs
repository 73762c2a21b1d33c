namespace InventorToRFA
{
    /// <summary>
    /// The base settings shared by the RFA and IFC exports. Every property is optional and stays
    /// null until it is set.
    /// </summary>
    public class ExportSettings
    {
        #region Constructors

        public ExportSettings()
        {
        }

        #endregion

        #region Properties

        /// <summary>
        /// Holds the connectors, parameters and component description to export.
        /// </summary>
        public DerivedSubstituteData Data { get; set; }

        public string CustomFamilyTemplateFileName { get; set; }

        /// <summary>
        /// The full path of the exported file (.rfa or .ifc file format).
        /// </summary>
        public string FilePath { get; set; }

        #endregion
    }
}
