/*
 * Exports an Advance Steel wall as an IfcWall for the coordination view, building on
 * PlateBaseConverter. CreateIfcProduct makes the wall through the generic root-element factory,
 * passing the wall's role, a "-" and the context's global id. AddProperties builds a
 * Pset_WallCommon set of ten properties and binds it to the wall through a defines-by-properties
 * relation. Only Reference has a value, the single-part position number. The other nine properties
 * are declared with their IFC type and a null value.
 */
using System.Collections.Generic;

using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.CADLink.Database;
using Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.Geometry;
using Autodesk.AdvanceSteel.Modelling;

using IFC2X3;

namespace IFCPlugin
{
    internal class WallConverterCoordinationView : PlateBaseConverter
    {
        public WallConverterCoordinationView(Wall obj)
            : base(obj)
        {
        }

        protected override IfcProduct CreateIfcProduct()
        {
            IfcElement ifcProductElement = null;

            Wall wall = ASObject as Wall;

            IfcRootElementFactory<IfcWall> obj = new IfcRootElementFactory<IfcWall>();
            // The factory's arguments are, in order, the wall's role, the literal "-" and the id
            // taken from the shared context.
            ifcProductElement = obj.MakeElement(wall.Role, "-", ContextIFC.Instance.GetIfcGloballyUniqueId(wall));

            return ifcProductElement;
        }

        protected override void AddProperties(IfcProduct ifcElem)
        {
            // A single default IfcUnit is shared by all ten properties of the set.
            IfcUnit ifcUnit = new IfcUnit();
            Wall wall = ASObject as Wall;

            IfcWall ifcWall = ifcElem as IfcWall;
            // Any product that is not an IfcWall gets no property set at all.
            if (ifcWall != null)
            {
                List<IfcProperty> ifcWallProperties = new List<IfcProperty>();
                // Reference is the only property with a value: the wall's single-part position
                // number, typed as IfcIdentifier.
                ifcWallProperties.Add(PropertiesUtils.CreatePropertySingleValue("Reference", null, typeof(IfcIdentifier), wall.GetSinglePartPositionNumber(), ifcUnit));
                ifcWallProperties.Add(PropertiesUtils.CreatePropertySingleValue("AcousticRating", null, typeof(IfcLabel), null, ifcUnit));

                ifcWallProperties.Add(PropertiesUtils.CreatePropertySingleValue("FireRating", null, typeof(IfcLabel), null, ifcUnit));
                ifcWallProperties.Add(PropertiesUtils.CreatePropertySingleValue("Combustible", null, typeof(IfcBoolean), null, ifcUnit));
                ifcWallProperties.Add(PropertiesUtils.CreatePropertySingleValue("SurfaceSpreadOfFlame", null, typeof(IfcLabel), null, ifcUnit));
                ifcWallProperties.Add(PropertiesUtils.CreatePropertySingleValue("ThermalTransmittance", null, typeof(IfcThermalTransmittanceMeasure), null, ifcUnit));
                ifcWallProperties.Add(PropertiesUtils.CreatePropertySingleValue("IsExternal", null, typeof(IfcBoolean), null, ifcUnit));
                ifcWallProperties.Add(PropertiesUtils.CreatePropertySingleValue("ExtendToStructure", null, typeof(IfcBoolean), null, ifcUnit));
                ifcWallProperties.Add(PropertiesUtils.CreatePropertySingleValue("LoadBearing", null, typeof(IfcBoolean), null, ifcUnit));
                ifcWallProperties.Add(PropertiesUtils.CreatePropertySingleValue("Compartmentation", null, typeof(IfcBoolean), null, ifcUnit));

                IfcPropertySetDefinition Pset_WallCommon = new IfcPropertySetDefinition();
                // The set built by CreatePropertySet replaces the empty instance created on the
                // line above.
                Pset_WallCommon = PropertiesUtils.CreatePropertySet("Pset_WallCommon", null, ifcWallProperties);

                List<IfcObject> toBind = new List<IfcObject>();
                toBind.Add(ifcElem);
                // The relation binds the set to a one-element list holding only this wall.
                RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, toBind, Pset_WallCommon);
            }
        }
    }
}
