/*
 * Lookups used when applying energy settings. An index from the UI becomes a gbXMLBuildingType,
 * and level and phase names are resolved to element ids in a Revit document. Each name lookup
 * takes the first exact, case-sensitive match and throws Revit's InvalidOperationException when
 * there is none.
 */
using System.Linq;
using Autodesk.Revit.DB;
using Autodesk.Revit.Exceptions;
using InvalidOperationException = Autodesk.Revit.Exceptions.InvalidOperationException;
using Autodesk.Revit.DB.Analysis;

namespace Autodesk.EnergyModelGuide.Application.Utils
{
    internal class EnergySettingsUtils
    {
        internal static gbXMLBuildingType GetBuildingType(int selectedBuildingType)
        {

            // An index of -1, the WPF value for no selection, becomes the enum's member with value
            // 0. Other values are cast as they are.
            if (selectedBuildingType == -1)
            {
                selectedBuildingType = 0;
            }

            var buildingType = (gbXMLBuildingType)selectedBuildingType;
            return buildingType;
        }

        internal static ElementId GetLevelId(Document document, string levelName)
        {
            // Collects every Level element and compares names with ==, so if names are duplicated,
            // whichever level the collector returns first wins.
            var level = new FilteredElementCollector(document)
                .OfClass(typeof(Level))
                .Cast<Level>()
                .FirstOrDefault(l => l.Name == levelName);

            if (level == null)
                throw new InvalidOperationException($"Level with name '{levelName}' not found");

            return level.Id;
        }

        internal static ElementId GetPhaseId(Document doc, string phaseName)
        {
            var phase = doc.Phases.Cast<Phase>().FirstOrDefault(p => p.Name == phaseName);

            if (phase == null)
                throw new InvalidOperationException($"Phase with name '{phaseName}' not found");

            return phase.Id;
        }
    }
}
