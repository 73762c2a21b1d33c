/*
 * Describes a component for BIM output: an id, an orientation matrix, classification strings, a
 * Revit category, a family type and model properties. The reference-type properties stay null
 * until assigned.
 */
namespace InventorToRFA
{
    public class BIMComponentDescription
    {
        #region Constructors

        public BIMComponentDescription()
        {
        }

        #endregion

        #region Properties

        public uint Id { get; set; }

        public Matrix Orientation { get; set; }

        public string OmniClass { get; set; }

        public string Classification { get; set; }

        public string RevitCategory { get; set; }

        public string FamilyType { get; set; }

        public ModelPropertyCollection ModelProperties { get; set; }

        #endregion
    }
}
