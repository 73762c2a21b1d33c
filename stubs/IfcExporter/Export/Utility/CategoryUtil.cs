// Stand-in for the IFC exporter library: CategoryUtil (the member called): material associations.
using System.Collections.Generic;
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.IFC;

namespace Revit.IFC.Export.Utility
{
    public static class CategoryUtil
    {
        /// <summary>Associates the product with the materials (one IfcMaterial per id, named after it); nothing without materials.</summary>
        public static void CreateMaterialAssociation(ExporterIFC exporterIFC, IFCAnyHandle handle, ICollection<ElementId> materialIds)
        {
            if (materialIds == null || materialIds.Count == 0) return;
            var materials = materialIds.Select(id =>
            {
                IFCAnyHandle material = exporterIFC.GetFile().CreateInstance("IfcMaterial");
                material.SetAttribute("Name", id.ToString());
                return material;
            }).ToList();
            CreateMaterialAssociation(exporterIFC, handle, materials.Count == 1 ? materials[0] : MaterialList(exporterIFC, materials));
        }

        /// <summary>
        /// This stub makes a new IfcRelAssociatesMaterial for every call; the library instead
        /// collects the products of each material and writes one relation per material at the end
        /// of the export.
        /// </summary>
        public static void CreateMaterialAssociation(ExporterIFC exporterIFC, IFCAnyHandle handle, IFCAnyHandle materialSet)
        {
            if (handle == null || materialSet == null) return;
            IFCAnyHandle relation = exporterIFC.GetFile().CreateInstance("IfcRelAssociatesMaterial");
            relation.SetAttribute("RelatedObjects", new List<IFCAnyHandle> { handle });
            relation.SetAttribute("RelatingMaterial", materialSet);
        }

        private static IFCAnyHandle MaterialList(ExporterIFC exporterIFC, List<IFCAnyHandle> materials)
        {
            IFCAnyHandle list = exporterIFC.GetFile().CreateInstance("IfcMaterialList");
            list.SetAttribute("Materials", materials);
            return list;
        }
    }
}
