// Stand-in for the IFC exporter library: IFCInstanceExporter (the members called): IFC type objects and material usages.
using System.Collections.Generic;
using Autodesk.Revit.DB.IFC;

namespace Revit.IFC.Export.Toolkit
{
    public static class IFCInstanceExporter
    {
        public static IFCAnyHandle CreateBeamType(IFCFile file, string guid, IFCAnyHandle ownerHistory, string name, string description,
            string applicableOccurrence, HashSet<IFCAnyHandle> propertySets, IList<IFCAnyHandle> representationMaps, string elementTag,
            string elementType, string predefinedType) =>
            CreateType(file, "IfcBeamType", guid, ownerHistory, name, description, applicableOccurrence, propertySets, representationMaps, elementTag, elementType, predefinedType);

        public static IFCAnyHandle CreateColumnType(IFCFile file, string guid, IFCAnyHandle ownerHistory, string name, string description,
            string applicableOccurrence, HashSet<IFCAnyHandle> propertySets, IList<IFCAnyHandle> representationMaps, string elementTag,
            string elementType, string predefinedType) =>
            CreateType(file, "IfcColumnType", guid, ownerHistory, name, description, applicableOccurrence, propertySets, representationMaps, elementTag, elementType, predefinedType);

        public static IFCAnyHandle CreateMemberType(IFCFile file, string guid, IFCAnyHandle ownerHistory, string name, string description,
            string applicableOccurrence, HashSet<IFCAnyHandle> propertySets, IList<IFCAnyHandle> representationMaps, string elementTag,
            string elementType, string predefinedType) =>
            CreateType(file, "IfcMemberType", guid, ownerHistory, name, description, applicableOccurrence, propertySets, representationMaps, elementTag, elementType, predefinedType);

        public static IFCAnyHandle CreateMaterialProfileSetUsage(IFCFile file, IFCAnyHandle materialProfileSet, int? cardinalPoint, double? referenceExtent)
        {
            IFCAnyHandle usage = file.CreateInstance("IfcMaterialProfileSetUsage");
            usage.SetAttribute("ForProfileSet", materialProfileSet);
            usage.SetAttribute("CardinalPoint", cardinalPoint);
            usage.SetAttribute("ReferenceExtent", referenceExtent);
            return usage;
        }

        /// <summary>
        /// This stub writes predefinedType into PredefinedType exactly as given and never checks
        /// it; the library first validates it against the entity's enumeration of predefined types.
        /// </summary>
        private static IFCAnyHandle CreateType(IFCFile file, string entity, string guid, IFCAnyHandle ownerHistory, string name, string description,
            string applicableOccurrence, HashSet<IFCAnyHandle> propertySets, IList<IFCAnyHandle> representationMaps, string elementTag,
            string elementType, string predefinedType)
        {
            IFCAnyHandle type = file.CreateInstance(entity);
            type.SetAttribute("GlobalId", guid);
            type.SetAttribute("OwnerHistory", ownerHistory);
            type.SetAttribute("Name", name);
            type.SetAttribute("Description", description);
            type.SetAttribute("ApplicableOccurrence", applicableOccurrence);
            type.SetAttribute("HasPropertySets", propertySets != null && propertySets.Count > 0 ? new List<IFCAnyHandle>(propertySets) : null);
            type.SetAttribute("RepresentationMaps", representationMaps != null && representationMaps.Count > 0 ? representationMaps : null);
            type.SetAttribute("Tag", elementTag);
            type.SetAttribute("ElementType", elementType);
            type.SetAttribute("PredefinedType", predefinedType);
            return type;
        }
    }
}
