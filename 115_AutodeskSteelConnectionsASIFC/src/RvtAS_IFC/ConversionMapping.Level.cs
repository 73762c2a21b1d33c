using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB.IFC;
using Autodesk.SteelConnections.ASIFC;
using Revit.IFC.Common.Utility;

namespace RvtAS_IFC
{
    public partial class ConversionMapping
    {
        /// <summary>
        /// Places the product relative to the level: its local placement refers to the level's placement and its
        /// location is lowered by the level's elevation (in steel model millimetres). A product without a local
        /// placement is left as it is.
        /// </summary>
        public void relateToLevelPlacement(IFCLevelInfo levelInfo)
        {
            IFCAnyHandle placement = IFCAnyHandle?.GetAttribute("ObjectPlacement") as IFCAnyHandle;
            if (IFCAnyHandleUtil.IsNullOrHasNoValue(placement) || placement.TypeName != "IfcLocalPlacement")
                return;

            IFCAnyHandleUtil.SetAttribute(placement, "PlacementRelTo", levelInfo.LocalPlacement);

            IFCAnyHandle relative = placement.GetAttribute("RelativePlacement") as IFCAnyHandle;
            IFCAnyHandle location = relative?.GetAttribute("Location") as IFCAnyHandle;
            var coordinates = (location?.GetAttribute("Coordinates") as IEnumerable<object>)?.Select(c => (double)c).ToList();
            if (coordinates == null || coordinates.Count < 3)
                return;

            // New location and axis placement: the old ones may be shared with other placements.
            coordinates[2] -= levelInfo.Elevation * ASExporter.lengthScaleFactor;
            IFCAnyHandle newLocation = ASExporter.EDMFile.CreateInstance("IfcCartesianPoint");
            IFCAnyHandleUtil.SetAttribute(newLocation, "Coordinates", coordinates.Cast<object>().ToList());
            IFCAnyHandle newRelative = ASExporter.EDMFile.CreateInstance(relative.TypeName);
            IFCAnyHandleUtil.SetAttribute(newRelative, "Location", newLocation);
            IFCAnyHandleUtil.SetAttribute(newRelative, "Axis", relative.GetAttribute("Axis"));
            IFCAnyHandleUtil.SetAttribute(newRelative, "RefDirection", relative.GetAttribute("RefDirection"));
            IFCAnyHandleUtil.SetAttribute(placement, "RelativePlacement", newRelative);
        }
    }
}
