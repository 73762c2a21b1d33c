/*
 * Extends the shared export settings with the IFC schema version to write. An instance built by
 * the parameterless constructor has FileVersion IFC2x3, the enum's zero member.
 */
namespace InventorToRFA
{
    public class DerivedSubstituteIFCExportSettings : ExportSettings
    {
        #region Constructors

        /// <summary>
        /// Primarily used for XML serialization.
        /// </summary>
        public DerivedSubstituteIFCExportSettings()
        {
        }

        #endregion

        #region Properties

        public enum IFCFileVersion
        {
            IFC2x3,
            IFC4,
            IFC4DTV,
            IFC4RV,
            IFC4x3
        }

        public IFCFileVersion FileVersion { get; set; }

        #endregion
    }
}
