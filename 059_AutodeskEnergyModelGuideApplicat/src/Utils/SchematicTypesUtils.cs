using System.Collections.Generic;
using System.Linq;
using Autodesk.EnergyModelGuide.Application.Models;
using Autodesk.Revit.DB.Analysis;

namespace Autodesk.EnergyModelGuide.Application.Utils
{
    internal class SchematicTypesUtils
    {
        /// <summary>
        /// Get construction names for specific construction type
        /// </summary>
        /// <param name="schematicTypes"></param>
        /// <param name="constructionType"></param>
        /// <returns></returns>
        public static List<string> GetSchematicTypesForConstructionType(List<SchematicTypes> schematicTypes, ConstructionType constructionType)
            => schematicTypes.Where(x => x.ConstructionType == constructionType).Select(x => x.GetConstructionNames()).Where(x => x != null).SelectMany(x => x).ToList();

        /// <summary>
        /// Get current construction (schematic type) for specific construction type
        /// </summary>
        /// <param name="schematicTypes"></param>
        /// <param name="constructionType"></param>
        /// <returns></returns>
        public static string GetCurrentSchematicTypeForConstructionType(List<SchematicTypes> schematicTypes, ConstructionType constructionType)
            => schematicTypes.Where(x => x.ConstructionType == constructionType).Select(x => x.CurrentConstruction.Name).FirstOrDefault() ?? string.Empty;
    }
}
