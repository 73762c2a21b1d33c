/*
 * Helpers that map gbXML surface and opening enum values to localized display strings and build
 * two-level TreeViewItem trees for the UI. Spaces are grouped by space name, and surfaces and
 * openings by their SurfaceType string. Groups are sorted by key, and each becomes a parent node
 * whose children are new, flat TreeViewItem copies. An unmapped enum value posts a debug warning
 * and falls back to the enum name, so a display string is always returned.
 */
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Linq;
using Autodesk.EnergyModelGuide.Application.Models;
using Autodesk.Revit.DB.Analysis;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.Exceptions;


namespace Autodesk.EnergyModelGuide.Application.Utils
{
    internal class EamSpaceAndSurfaceUtils
    {
        #region Surface Types

        /// <summary>
        /// Each listed member maps to its resource string. The discard arm sends any other value,
        /// including an integer cast that matches no member, to the fallback.
        /// </summary>
        internal static string GetLocalizedSurfaceType(gbXMLSurfaceType surfaceType)
        {
            return surfaceType switch
            {
                gbXMLSurfaceType.InteriorWall => Properties.Resources.SurfaceType_InteriorWall,
                gbXMLSurfaceType.ExteriorWall => Properties.Resources.SurfaceType_ExteriorWall,
                gbXMLSurfaceType.Roof => Properties.Resources.SurfaceType_Roof,
                gbXMLSurfaceType.InteriorFloor => Properties.Resources.SurfaceType_InteriorFloor,
                gbXMLSurfaceType.ExposedFloor => Properties.Resources.SurfaceType_ExposedFloor,
                gbXMLSurfaceType.Shade => Properties.Resources.SurfaceType_Shade,
                gbXMLSurfaceType.UndergroundWall => Properties.Resources.SurfaceType_UndergroundWall,
                gbXMLSurfaceType.UndergroundSlab => Properties.Resources.SurfaceType_UndergroundSlab,
                gbXMLSurfaceType.Ceiling => Properties.Resources.SurfaceType_Ceiling,
                gbXMLSurfaceType.SurfaceAir => Properties.Resources.SurfaceType_SurfaceAir,
                gbXMLSurfaceType.UndergroundCeiling => Properties.Resources.SurfaceType_UndergroundCeiling,
                gbXMLSurfaceType.RaisedFloor => Properties.Resources.SurfaceType_RaisedFloor,
                gbXMLSurfaceType.SlabOnGrade => Properties.Resources.SurfaceType_SlabOnGrade,
                _ => HandleUnknownSurfaceType(surfaceType)
            };
        }

        private static string HandleUnknownSurfaceType(gbXMLSurfaceType surfaceType)
        {
            // Posts an in-house debug warning and returns the raw enum name, so the UI shows an
            // untranslated label instead of failing.
            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn($"Unknown gbXMLSurfaceType encountered: {surfaceType}. All enum values should be mapped.", "Jane Doe", "2025/11/14");
            return surfaceType.ToString();
        }
        #endregion

        #region Window Types

        /// <summary>
        /// Same pattern as the surface mapping, applied to opening types.
        /// </summary>
        internal static string GetLocalizedOpeningType(gbXMLOpeningType openingType)
        {
            return openingType switch
            {
                gbXMLOpeningType.FixedWindow => Properties.Resources.OpeningType_FixedWindow,
                gbXMLOpeningType.OperableWindow => Properties.Resources.OpeningType_OperableWindow,
                gbXMLOpeningType.FixedSkylight => Properties.Resources.OpeningType_FixedSkylight,
                gbXMLOpeningType.OperableSkylight => Properties.Resources.OpeningType_OperableSkylight,
                gbXMLOpeningType.SlidingDoor => Properties.Resources.OpeningType_SlidingDoor,
                gbXMLOpeningType.NonSlidingDoor => Properties.Resources.OpeningType_NonSlidingDoor,
                gbXMLOpeningType.Air => Properties.Resources.OpeningType_Air,
                _ => HandleUnknownOpeningType(openingType)
            };
        }

        private static string HandleUnknownOpeningType(gbXMLOpeningType openingType)
        {
            Autodesk.Revit.ApplicationServices.Application.PostInHouseDbgWarn($"Unknown gbXMLOpeningType encountered: {openingType}. All enum values should be mapped.", "Jane Doe", "2026/04/14");
            return openingType.ToString();
        }
        #endregion


        /// <summary>
        /// Groups spaces by SpaceName in ascending key order. A non-empty linked model name is
        /// appended to each parent's display Name, while SpaceName keeps the bare key. For example,
        /// two spaces named "Office" with linked model "B" give one parent "Office B" with two
        /// children.
        /// </summary>
        internal static ObservableCollection<TreeViewItem>
            GetSpacesByType(IList<EnergyAnalysisSpace> spaces, string linkedModelName)
        {
            var fpTreeViewItems = new ObservableCollection<TreeViewItem>();

            var groups = spaces
                .GroupBy(s => s.SpaceName)
                .OrderBy(g => g.Key);

            foreach (var group in groups)
            {
                var name = string.IsNullOrEmpty(linkedModelName) ? group.Key : $"{group.Key} {linkedModelName}";
                var item = new TreeViewItem
                {
                    Name = name,
                    SpaceName = group.Key,
                    Children = GetSpaceByType([.. group])
                };
                fpTreeViewItems.Add(item);
            }

            return fpTreeViewItems;
        }

        /// <summary>
        /// Parents are named by the SurfaceType string itself rather than through
        /// GetLocalizedSurfaceType, so any localization must already be in that string. An empty
        /// list returns an empty collection.
        /// </summary>
        internal static ObservableCollection<TreeViewItem> GetSurfacesByType(List<TreeViewItem> unsortedSurfaces)
        {
            var fpTreeViewItems = new ObservableCollection<TreeViewItem>();

            var groups = unsortedSurfaces
                .GroupBy(s => s.SurfaceType)
                .OrderBy(g => g.Key);

            foreach (var group in groups)
            {
                var item = new TreeViewItem
                {
                    Name = group.Key,
                    SurfaceType = group.Key,
                    Children = GetSurfacesByNamedType([.. group])
                };
                fpTreeViewItems.Add(item);
            }

            return fpTreeViewItems;
        }


        /// <summary>
        /// Uses the same grouping as GetSurfacesByType: openings are also keyed on their
        /// SurfaceType property.
        /// </summary>
        internal static ObservableCollection<TreeViewItem> GetOpeningsByType(List<TreeViewItem> unsortedOpenings)
        {
            var fpTreeViewItems = new ObservableCollection<TreeViewItem>();

            var groups = unsortedOpenings
                .GroupBy(o => o.SurfaceType)
                .OrderBy(g => g.Key);

            foreach (var group in groups)
            {
                var item = new TreeViewItem
                {
                    Name = group.Key,
                    SurfaceType = group.Key,
                    Children = GetSurfacesByNamedType([.. group])
                };
                fpTreeViewItems.Add(item);
            }

            return fpTreeViewItems;
        }

        /// <summary>
        /// Copies only Name, Id, LevelId and SurfaceType into fresh items, so the children are
        /// detached from the input items. Any other property keeps whatever a new TreeViewItem
        /// starts with.
        /// </summary>
        private static ObservableCollection<TreeViewItem> GetSurfacesByNamedType(List<TreeViewItem> fpTreeViewItems)
        {
            var result = new ObservableCollection<TreeViewItem>();
            foreach (var item in fpTreeViewItems)
            {
                result.Add(new TreeViewItem
                {
                    Name = item.Name,
                    Id = item.Id,
                    LevelId = item.LevelId,
                    SurfaceType = item.SurfaceType
                });
            }
            return result;
        }

        /// <summary>
        /// Null entries are skipped. In each child, LevelId receives the display text of the
        /// parameter read below rather than an element id, and SurfaceType holds the space name.
        /// </summary>
        private static ObservableCollection<TreeViewItem> GetSpaceByType(List<EnergyAnalysisSpace> energyAnalysisSpaces)
        {
            var result = new ObservableCollection<TreeViewItem>();
            foreach (var energyAnalysisSpace in energyAnalysisSpaces)
            {
                if (energyAnalysisSpace == null)
                    continue;
                const int roomToLevelParamId = -1114817; // room to level parameter
                // AsValueString gives the parameter's formatted text as Revit displays it; here it
                // serves as the level label.
                var levelName = energyAnalysisSpace.get_Parameter((BuiltInParameter)roomToLevelParamId).AsValueString();

                result.Add(new TreeViewItem()
                {
                    Name = energyAnalysisSpace.Name,
                    Id = energyAnalysisSpace.Id.Value,
                    LevelId = levelName,
                    SurfaceType = energyAnalysisSpace.SpaceName
                });
            }
            return result;
        }
    }
}
