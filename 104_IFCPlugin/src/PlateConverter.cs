/*
 * Adds the plate property step to the shared plate conversion. PlateBaseConverter.Convert calls
 * AddProperties after the geometry, layer map, object map and material are set, and this override
 * attaches a Pset_PlateCommon set when the product is an IfcPlate. View-specific converters derive
 * from it and supply CreateIfcProduct.
 */
using System.Collections.Generic;
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;
using IFC2X3;

namespace IFCPlugin
{
    /// <summary>
    /// Abstract class used for plate conversion.
    /// </summary>
    abstract class PlateConverter : PlateBaseConverter
    {
        public PlateConverter(Plate obj) : base(obj)
        {

        }
        /// <summary>
        /// Adds the common plate property set to an IfcPlate.
        /// </summary>
        /// <param name="ifcElem"></param>
        protected override void AddProperties(IfcProduct ifcElem)
        {
            IfcUnit unitDefined = new IfcUnit();
            Plate plate = (Plate)ASObject;
            // Products of any other type, such as the IfcDiscreteAccessory the fabrication view
            // can create, get no Pset_PlateCommon from this method.
            if (ifcElem is IfcPlate)
            {
                // Only Reference carries data, the plate's single-part position number; the other
                // five properties are written with null values of their declared IFC types.
                List<IfcProperty> plateSetPropSV = new List<IfcProperty>
                {
                    PropertiesUtils.CreatePropertySingleValue("Reference", null, typeof(IfcIdentifier), plate.GetSinglePartPositionNumber(), unitDefined),
                    PropertiesUtils.CreatePropertySingleValue("IsExternal", null, typeof(IfcBoolean), null, unitDefined),
                    PropertiesUtils.CreatePropertySingleValue("LoadBearing", null, typeof(IfcBoolean), null, unitDefined),
                    PropertiesUtils.CreatePropertySingleValue("AcousticRating", null, typeof(IfcLabel), null, unitDefined),
                    PropertiesUtils.CreatePropertySingleValue("FireRating", null, typeof(IfcLabel), null, unitDefined),
                    PropertiesUtils.CreatePropertySingleValue("ThermalTransmittance", null, typeof(IfcThermalTransmittanceMeasure), null, unitDefined)
                };

                IfcPropertySetDefinition plateSetProp = new IfcPropertySetDefinition();
                plateSetProp = PropertiesUtils.CreatePropertySet("Pset_PlateCommon", null, plateSetPropSV);

                List<IfcObject> listIfcObject = new List<IfcObject> { ifcElem };
                // The set is tied to this one product through its own properties relationship,
                // with the first two arguments left null.
                RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null,
                                                    null,
                                                   listIfcObject,
                                                   plateSetProp);
            }
        }
    }
}
