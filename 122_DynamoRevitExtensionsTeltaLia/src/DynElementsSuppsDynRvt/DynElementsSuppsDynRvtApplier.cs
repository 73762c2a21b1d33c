/*
 * Pairs each graph element with the location helper of its kind: floors, walls, beams and columns
 * hand their helper's locate and check methods over as delegates. A plain element gets neither, so
 * its GetActualLocation throws NotSupportedException and HasActualLocation is false.
 */
using DynamoRevitExtensionsTeltaLia.DynHelpers.ActualLocationHelpers;

namespace DynamoRevitExtensionsTeltaLia.DynElementsSuppsDynRvt
{
    /// <summary>Extension entry points that give graph elements their supplements.</summary>
    public static class DynElementsSuppsDynRvtApplier
    {
        /// <summary>
        /// Overloads are picked by static type, so a floor or wall held as Element gets this one
        /// and no location.
        /// </summary>
        public static ElementSuppsDynRvt SuppsDynRvt(this Revit.Elements.Element element)
        {
            return new ElementSuppsDynRvt(element);
        }

        public static ElementSuppsDynRvt SuppsDynRvt(this Revit.Elements.Floor floor)
        {
            var helper = new FloorActualLocationHelper(floor);
            return new ElementSuppsDynRvt(floor, helper.GetActualLocation, helper.HasActualLocation);
        }

        public static ElementSuppsDynRvt SuppsDynRvt(this Revit.Elements.Wall wall)
        {
            var helper = new WallActualLocationHelper(wall);
            return new ElementSuppsDynRvt(wall, helper.GetActualLocation, helper.HasActualLocation);
        }

        /// <summary>
        /// Beams and columns share one wrapped type, so separate names let the caller choose which
        /// helper's rules apply.
        /// </summary>
        public static ElementSuppsDynRvt SuppsDynRvtBeam(this Revit.Elements.StructuralFraming beam)
        {
            var helper = new BeamActualLocationHelper(beam);
            return new ElementSuppsDynRvt(beam, helper.GetActualLocation, helper.HasActualLocation);
        }

        public static ElementSuppsDynRvt SuppsDynRvtColumn(this Revit.Elements.StructuralFraming column)
        {
            var helper = new ColumnActualLocationHelper(column);
            return new ElementSuppsDynRvt(column, helper.GetActualLocation, helper.HasActualLocation);
        }
    }
}
