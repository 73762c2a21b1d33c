/*
 * Converts a slab into an IfcSlab and attaches a "Pset_SlabCommon" property set to it. It does
 * this through two overrides of the plate converter base: one creates the product and the other
 * adds its properties. The product's global id is requested with the slab object itself, not with
 * null as the relation and property-set helpers do. The property override builds the single
 * values, wraps them into the set and then links the set to the element.
 */
using Autodesk.AdvanceSteel.Modelling;

using IFC2X3;

namespace IFCPlugin
{
    class SlabConverterCoordinationView : PlateBaseConverter
    {
        public SlabConverterCoordinationView(Slab obj) : base (obj)
        {
        }

        /// <summary>
        /// The slab's Role and a "-" string are passed to the generic factory, together with a
        /// global id keyed to this slab.
        /// </summary>
        protected override IfcProduct CreateIfcProduct()
        {
            IfcElement ifcElement = null;

            Slab element = ASObject as Slab;
            IfcRootElementFactory<IfcSlab> factory = new IfcRootElementFactory<IfcSlab>();
            ifcElement = factory.MakeElement(element.Role, "-", ContextIFC.Instance.GetIfcGloballyUniqueId(element));
            return ifcElement;
        }

        /// <summary>
        /// This method is used to add additinal properties to the IFC object
        /// All property a predefined and can accesed by eye
        /// </summary>
        /// <param name="ifcElem">IFC element to add</param>
        protected override void AddProperties(IfcProduct ifcElem)
        {
            // One empty unit instance is shared by all ten properties.
            IfcUnit ifcUnit = new IfcUnit();

            Slab element = ASObject as Slab;

            // Properties are added only when the product is an IfcSlab, so any other product
            // passed in gets no property set.
            if (ifcElem is IfcSlab)
            {
                var listProp = new System.Collections.Generic.List<IfcProperty>();

                // Only "Reference" carries data, the slab's single-part position number. The other
                // nine pass null, so the IfcBoolean ones become false, the IfcLabel ones hold a
                // null label and PitchAngle becomes 0. ThermalTransmittance matches no type
                // branch, so it has no nominal value at all.
                listProp.Add(PropertiesUtils.CreatePropertySingleValue("Reference", null, typeof(IfcIdentifier), element.GetSinglePartPositionNumber(), ifcUnit));
                listProp.Add(PropertiesUtils.CreatePropertySingleValue("IsExternal", null, typeof(IfcBoolean), null, ifcUnit));
                listProp.Add(PropertiesUtils.CreatePropertySingleValue("LoadBearing", null, typeof(IfcBoolean), null, ifcUnit));
                listProp.Add(PropertiesUtils.CreatePropertySingleValue("AcousticRating", null, typeof(IfcLabel), null, ifcUnit));
                listProp.Add(PropertiesUtils.CreatePropertySingleValue("FireRating", null, typeof(IfcLabel), null, ifcUnit));
                listProp.Add(PropertiesUtils.CreatePropertySingleValue("ThermalTransmittance", null, typeof(IfcThermalTransmittanceMeasure), null, ifcUnit));
                listProp.Add(PropertiesUtils.CreatePropertySingleValue("Combustible", null, typeof(IfcBoolean), null, ifcUnit));
                listProp.Add(PropertiesUtils.CreatePropertySingleValue("SurfaceSpreadOfFlame", null, typeof(IfcLabel), null, ifcUnit));
                listProp.Add(PropertiesUtils.CreatePropertySingleValue("Compartmentation", null, typeof(IfcBoolean), null, ifcUnit));
                listProp.Add(PropertiesUtils.CreatePropertySingleValue("PitchAngle", null, typeof(IfcPlaneAngleMeasure), null, ifcUnit));

                IfcPropertySetDefinition propSetDef = new IfcPropertySetDefinition();
                propSetDef = PropertiesUtils.CreatePropertySet("Pset_SlabCommon", null, listProp);

                var listIfcObj = new System.Collections.Generic.List<IfcObject>();
                listIfcObj.Add(ifcElem);

                // CreatePropertySet never returns null, so the null guard in
                // SetRelDefinesByProperties always lets this relationship through.
                RelDefinesByPropertiesIFC.SetRelDefinesByProperties(null, null, listIfcObj, propSetDef);
            }
            
        }
    }
}
