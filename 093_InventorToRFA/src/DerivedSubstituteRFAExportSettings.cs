namespace InventorToRFA
{
    /// <summary>
    /// Adds nothing to ExportSettings. The type itself tells the RFA export apart from the IFC
    /// export.
    /// </summary>
    public class DerivedSubstituteRFAExportSettings : ExportSettings
    {
    #region Constructors

    /// <summary>
    /// Primarily used for XML serialization.
    /// </summary>
    public DerivedSubstituteRFAExportSettings()
    {
    }

    #endregion
    }
}
