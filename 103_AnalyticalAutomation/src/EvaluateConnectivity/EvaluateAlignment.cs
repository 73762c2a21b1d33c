/*
 * Two Dynamo nodes check analytical structural elements in the active Revit document and write
 * what they find to a text log. The vertical check keeps analytical elements whose physical
 * counterpart is a wall or column. For each, it finds the physical elements joined to that
 * counterpart and tests vertical alignment against joined ones whose analytical model is not
 * already connected. The level check reads each element's analytical node level and offset
 * parameters and writes a summary and detail report. The vertical node overwrites the log file
 * while the level node appends to it, so running the level node second keeps both outputs in one
 * file.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using AnalyticalAutomation.Utilities;
using Autodesk.DesignScript.Runtime;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.Structure;
using Dynamo.Graph.Nodes;
using Revit.Elements;
using RevitServices.Persistence;

namespace AnalyticalAutomation.EvaluateConnectivity
{
	public static class EvaluateAlignment
	{
		[NodeName("Evaluate Vertical Alignment")]
		[NodeCategory("Evaluate")]
		[IsVisibleInDynamoLibrary(true)]
		public static List<Revit.Elements.Element> EvaluateVerticalAlignment(List<Revit.Elements.Element> analyticalElements, string logFilePath)
		{
			// Null or empty input, and a document without an association manager, give null rather
			// than an empty list.
			if (analyticalElements == null || analyticalElements.Count == 0)
				return null;

			var assocManager = AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(RevitShared.Document);

			if (assocManager == null)
				return null;

			var elementsWithIssues = new List<Revit.Elements.Element>();

			// Keeps only elements whose associated physical element is a wall, architectural
			// column or structural column. Null elements and elements with no physical association
			// are dropped.
			Func<Revit.Elements.Element, bool> predicateWallsColumns = (elem) =>
			{
				if (elem == null || elem.InternalElement == null)
				{
					return false;
				}

				var physId = assocManager.GetAssociatedElementId(elem.InternalElement.Id);
				var physElem = RevitShared.Document.GetElement(physId);

				if (physElem == null)
				{
					return false;
				}

				switch (physElem.Category.BuiltInCategory)
				{
					case BuiltInCategory.OST_Columns:
					case BuiltInCategory.OST_Walls:
					case BuiltInCategory.OST_StructuralColumns:
						return true;
					default:
						return false;
				}
			};

			var analElements = analyticalElements.Where(x => predicateWallsColumns(x)).ToList();

			// The same inflation options are passed to FindJoinedElements for every element.
			var options = new InflateOptions(InflateType.TopOnly);

			// The bounding box map of all walls and columns is built once and reused for every
			// element instead of being collected per element.
			var physElementsMap = AdjustmentUtilities.GetElementsBoundingBoxMap(
				[BuiltInCategory.OST_Walls, BuiltInCategory.OST_Columns, BuiltInCategory.OST_StructuralColumns], null);

			var sortedElements = analElements.OrderBy(x => x.BoundingBox.MinPoint.Z).ToList();

			// append is false, so each run replaces the log file's previous contents.
			using (var sw = new StreamWriter(logFilePath, false))
			{
				foreach (var element in analElements)
				{
					var analyticalElement = element.InternalElement as AnalyticalElement;

					if (analyticalElement == null)
						continue;

					var connectedNodes = new HashSet<ElementId>();
					var connectedElements = new HashSet<ElementId>();

					// Collects the analytical elements already connected to this one. Joined
					// physical elements whose analytical counterparts are in this set count as
					// properly connected and are skipped below.
					EvaluationUtilities.GetConnectedAnalyticalElements(analyticalElement, assocManager, connectedNodes, connectedElements, true);

					var physElemId = assocManager.GetAssociatedElementId(analyticalElement.Id);
					var physElem = RevitShared.Document.GetElement(physElemId);

					if (physElem == null)
						continue;

					var orderedNodesIds = AdjustmentUtilities.FindJoinedElements(physElem, physElementsMap, options);

					if (orderedNodesIds.Count == 0)
						continue;

					// Sorts the joined ids by their numeric id value, so the log lines for one
					// element appear in ascending id order.
					orderedNodesIds = orderedNodesIds.OrderBy(x => x.Value).ToList();

					foreach (var orderedNodeId in orderedNodesIds)
					{
						var otherAnalyticalElements = assocManager.GetAssociatedElementIds(orderedNodeId);

						if (otherAnalyticalElements.Count == 0)
							continue;

						// If any analytical counterpart of the joined physical element is already
						// connected, the pair is not tested.
						var commonElements = connectedElements.Intersect(otherAnalyticalElements);
						if (commonElements.Any())
							continue;

						// Only the first analytical element associated with the joined physical
						// element is compared.
						bool isVertical = EvaluationUtilities.GeometriesAreVerticallyAligned(analyticalElement, RevitShared.Document.GetElement(otherAnalyticalElements.First()) as AnalyticalElement);
						if (!isVertical)
						{
							sw.WriteLine("Analytical counterparts of these physical elements are not vertically aligned: {0} - {1}", physElemId, orderedNodeId);
							// The Contains check stops an element from being added twice when it
							// fails against several joined elements.
							if (!elementsWithIssues.Contains(element))
								elementsWithIssues.Add(element);
						}
					}
				}
			}

			return elementsWithIssues;
		}

		[NodeName("Evaluate Level Alignment")]
		[NodeCategory("Evaluate")]
		[IsVisibleInDynamoLibrary(true)]
		public static void EvaluateLevelAlignment(List<Revit.Elements.Element> analyticalElements, string logFilePath)
		{
			// Unlike the vertical check, an empty log path also ends the method without writing
			// anything.
			if (analyticalElements == null || analyticalElements.Count == 0 || string.IsNullOrEmpty(logFilePath))
				return;

			// Both maps are keyed by level id and filled by CheckAndAddElement with the ids of the
			// elements being evaluated.
			Dictionary<ElementId, List<long>> unalignedElements = new Dictionary<ElementId, List<long>>();
			Dictionary<ElementId, List<long>> elementsConnectedToHiddenLevels = new Dictionary<ElementId, List<long>>();
			var levels = new FilteredElementCollector(RevitShared.Document).OfClass(typeof(Autodesk.Revit.DB.Level)).ToElements();

			var document = RevitShared.Document;
			var currentView = document.ActiveView;

			// Filter levels that are hidden in the current view
			var hiddenLevels = levels.Where(x => x.IsHidden(currentView)).Select(y => y.Id);

			foreach (var item in analyticalElements)
			{
				var analyticalElement = item.InternalElement as AnalyticalElement;
				var analyticalNodeIds = EvaluationUtilities.GetAnalyticalNodes(analyticalElement);
				if (analyticalNodeIds.Count == 0)
					continue;
				var levelAlignmentInfo = new List<LevelAlignment>();
				foreach (var nodeId in analyticalNodeIds)
				{
					var referencePoint = document.GetElement(nodeId) as Autodesk.Revit.DB.ReferencePoint;
					if (referencePoint == null)
						continue;
					var projectElevation = referencePoint.GetParameterById(BuiltInParameter.STRUCTURAL_ANALYTICAL_NODE_DISTANCE_FROM_LEVEL_DATUM);
					var associatedLevel = referencePoint.GetParameterById(BuiltInParameter.STRUCTURAL_ANALYTICAL_NODE_LEVEL);
					// A node without both its level and offset-from-level values is ignored.
					if (projectElevation == null || !projectElevation.HasValue || associatedLevel == null || !associatedLevel.HasValue)
						continue;

					var associatedLevelId = associatedLevel.AsElementId();
					// hiddenLevels is a deferred query, so each Contains call re-runs IsHidden
					// over all levels.
					var isHiddenLevel = hiddenLevels.Contains(associatedLevelId);
					// The offset uses a tolerance, so tiny floating point offsets still count as
					// aligned.
					var isNonZeroOffset = !MathComparisonUtils.IsAlmostZero(projectElevation.AsDouble());

					// Only problem nodes are recorded. One node can be both offset and on a hidden
					// level.
					if (isHiddenLevel || isNonZeroOffset)
						levelAlignmentInfo.Add(new LevelAlignment(associatedLevelId, isNonZeroOffset, isHiddenLevel));
				}
				// Grouping by level means an element with several flagged nodes on the same level
				// is checked once per level. Each group is tested separately for offsets and for
				// hidden levels.
				var levelAlignmentGroups = levelAlignmentInfo.GroupBy(x => x.Id).ToList();
				if (levelAlignmentGroups.Count > 0)
				{
					foreach (var levelAlignmentGroup in levelAlignmentGroups)
					{
						EvaluationUtilities.CheckAndAddElement(levelAlignmentGroup, x => x.IsNonZeroOffset, item.Id, ref unalignedElements);
						EvaluationUtilities.CheckAndAddElement(levelAlignmentGroup, x => x.IsLevelHidden, item.Id, ref elementsConnectedToHiddenLevels);
					}
				}
			}

			// append is true, so the report is added after whatever the log already holds.
			using (System.IO.StreamWriter writer = new System.IO.StreamWriter(logFilePath, true))
			{
				// Counts entries across all levels. For example, level A holding [101, 102] and
				// level B holding [101] gives 3, because an element flagged on two levels is
				// counted twice.
				var unalignedCount = unalignedElements.Sum(y => y.Value.Count);
				var isLevelHiddenCount = elementsConnectedToHiddenLevels.Sum(y => y.Value.Count);

				// When neither problem occurs, the file is opened but nothing is written.
				if (unalignedCount > 0 || isLevelHiddenCount > 0)
				{
					writer.WriteLine("Identified situations:");
					if (unalignedCount > 0)
						writer.WriteLine($"\t* Elements not aligned to levels - {unalignedCount}");
					if (isLevelHiddenCount > 0)
						writer.WriteLine($"\t* Elements aligned to hidden levels - {isLevelHiddenCount}");

					writer.WriteLine("Detailed insights:");

					if (unalignedCount > 0)
					{
						writer.WriteLine("\tLevel Alignment:");
						foreach (var keyPair in unalignedElements)
						{
							var levelElement = document.GetElement(keyPair.Key);
							// Levels that no longer resolve or have no name are left out of the
							// detail section, though their entries were still counted in the
							// summary.
							if (levelElement == null)
								continue;
							var levelName = levelElement.Name;
							if (string.IsNullOrEmpty(levelName))
								continue;
							writer.WriteLine("\t\t* [" + levelName + "]:");
							// Each stored id is resolved to its element again and grouped by
							// built-in category. This gives one line per category, with the count
							// followed by the comma-joined id values.
							var categoryGroups = keyPair.Value.Select(x => document.GetElement(new ElementId(x))).GroupBy(y => y.Category.BuiltInCategory);
							foreach (var categoryGroup in categoryGroups)
							{
								// Count of unaligned elements for each level
								var values = categoryGroup.ToList();
								var category = document.Settings.Categories[categoryGroup.Key];
								writer.WriteLine($"\t\t\t* {values.Count} - {category.Name} : {string.Join(",", values.Select(x => x.Id.Value))}");
							}
						}
					}

					if (isLevelHiddenCount > 0)
					{
						writer.WriteLine("\tAligned to hidden levels:");
						foreach (var keyPair in elementsConnectedToHiddenLevels)
						{
							var levelElement = document.GetElement(keyPair.Key);
							if (levelElement == null)
								continue;
							var levelName = levelElement.Name;
							if (string.IsNullOrEmpty(levelName))
								continue;
							writer.WriteLine("\t\t* [" + levelName + "]:");
							// Same per-category grouping as the level alignment section, applied
							// to elements tied to hidden levels.
							var categoryGroups = keyPair.Value.Select(x => document.GetElement(new ElementId(x))).GroupBy(y => y.Category.BuiltInCategory);
							foreach (var categoryGroup in categoryGroups)
							{
								// Count of elements aligned with hidden levels
								var values = categoryGroup.ToList();
								var category = document.Settings.Categories[categoryGroup.Key];
								writer.WriteLine($"\t\t\t* {values.Count} - {category.Name} : {string.Join(",", values.Select(x => x.Id.Value))}");
							}
						}
					}
				}
			}
		}
	}
}
