/*
 * Selects which Revit elements and which Advance Steel objects take part in the export, and adds
 * tolerance-based comparison helpers. On the Revit side, a class filter, a category filter and a
 * foundation category-and-class filter are joined with OR, then limited to element instances. On
 * the Advance Steel side, a class-type filter of accepted and rejected base classes is built once,
 * kept in a static field and used to collect model object ids, with the option of adding each
 * atomic element's features. Between and IsZero compare doubles using ASExporter.dblTol.
 */
#region Namespaces

using System;
using System.Collections.Generic;
using System.Linq;

using Autodesk.Revit.DB;
using RAPIS = Autodesk.Revit.DB.Structure;
using Autodesk.Revit.DB.Steel;

using CADAts = Autodesk.AdvanceSteel.CADAccess;


using Autodesk;
using Inv = Autodesk.Revit;
using CADDs = Autodesk.AdvanceSteel.CADAccess;
using Asds = Autodesk.AdvanceSteel.DocumentManagement;
using Arc = Autodesk.AdvanceSteel.ConstructionTypes;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.Revit.DB.IFC;
using Autodesk.SteelConnections.ASIFC;

#endregion

namespace RvtAS_IFC
{
    /// <summary>
	/// Collection of useful methods and constants
	/// </summary>
    public static class ConverterUtils
    {
        /// <summary>
        /// This function will get the filter for Revit elements that
        /// can have cells added around them.
        /// </summary>
        /// <returns>The element filter.</returns>
        static Autodesk.Revit.DB.ElementFilter GetRevitElementsThatCanHaveCellFilter()
        {
            // Element types
            IList<Type> supportedFamilyElements = new List<Type>();
            // Element classes accepted whatever their category.
            supportedFamilyElements.Add(typeof(RAPIS.StructuralConnectionHandler));
            supportedFamilyElements.Add(typeof(SteelProxyElement));
            ElementMulticlassFilter filterElementType = new ElementMulticlassFilter(supportedFamilyElements);

            // Category Elements
            List<BuiltInCategory> supportedCategoryElements = new List<BuiltInCategory>();
            // Categories accepted for any element class.
            supportedCategoryElements.Add(BuiltInCategory.OST_StructuralFraming);            // Beams and braces
            supportedCategoryElements.Add(BuiltInCategory.OST_StructuralColumns);            // Truss member and Column
            supportedCategoryElements.Add(BuiltInCategory.OST_Walls);                        // Walls and Retaining Walls
            supportedCategoryElements.Add(BuiltInCategory.OST_Floors);                       // Floors and Slabs
            ElementMulticategoryFilter filterCategoryElem = new ElementMulticategoryFilter(supportedCategoryElements);

            // System Elements
            List<BuiltInCategory> supportedSystemElements = new List<BuiltInCategory>();
            supportedSystemElements.Add(BuiltInCategory.OST_StructuralFoundation);           // Foundations
            ElementMulticategoryFilter filterSystemElem = new ElementMulticategoryFilter(supportedSystemElements);

            IList<Type> supportedSystemFamilies = new List<Type>();
            supportedSystemFamilies.Add(typeof(FamilyInstance));
            supportedSystemFamilies.Add(typeof(WallFoundation));
            supportedSystemFamilies.Add(typeof(Floor));
            ElementMulticlassFilter filterSystemFamily = new ElementMulticlassFilter(supportedSystemFamilies);

            // Foundations count only when they are also FamilyInstance, WallFoundation or Floor
            // objects.
            LogicalAndFilter filterSystemParts = new LogicalAndFilter(filterSystemElem, filterSystemFamily);

            IList<ElementFilter> filterList = new List<ElementFilter>();
            filterList.Add(filterElementType);
            filterList.Add(filterCategoryElem);
            filterList.Add(filterSystemParts);

            // An element passes if it matches any one of the three filters.
            LogicalOrFilter filterClass = new LogicalOrFilter(filterList);
            // With inverted set to true this keeps only instances and drops element types, which
            // would otherwise match the category filters.
            ElementIsElementTypeFilter filterType = new ElementIsElementTypeFilter(true);

            LogicalAndFilter filterFinal = new LogicalAndFilter(filterClass, filterType);

            return filterFinal;
        }


        /// <summary>
        /// This function will get Revit elements that
        /// can have cells added around them.
        /// </summary>
        /// <param name="doc"></param>
        /// <returns>The list Revit elements with an IFCSpace.</returns>
        public static IList<Autodesk.Revit.DB.Element> GetRevitElementsThatCanHaveCell(Autodesk.Revit.DB.Document doc)
        {
            var collector = new FilteredElementCollector(doc);
            ElementFilter filterFinal = GetRevitElementsThatCanHaveCellFilter();

            // The whole document is scanned once and the result is returned as a new list.
            return collector.WherePasses(filterFinal).ToList();
        }

        /// <summary>
        /// Three accepted base classes and fifteen rejected ones, each given as a raw eObjectType
        /// value.
        /// </summary>
        static CADDs.ClassTypeFilter GetBaseFilterForUserRelevantObjects()
        {
            CADDs.ClassTypeFilter filter = new CADDs.ClassTypeFilter();
            filter.AppendAcceptedBaseClass((CADDs.FilerObject.eObjectType)3);
            filter.AppendAcceptedBaseClass((CADDs.FilerObject.eObjectType)19);
            filter.AppendAcceptedBaseClass((CADDs.FilerObject.eObjectType)199);

            filter.AppendRejectedBaseClass((CADDs.FilerObject.eObjectType)255);
            filter.AppendRejectedBaseClass((CADDs.FilerObject.eObjectType)225);
            filter.AppendRejectedBaseClass((CADDs.FilerObject.eObjectType)90);
            filter.AppendRejectedBaseClass((CADDs.FilerObject.eObjectType)220);
            filter.AppendRejectedBaseClass((CADDs.FilerObject.eObjectType)223);
            filter.AppendRejectedBaseClass((CADDs.FilerObject.eObjectType)337);
            filter.AppendRejectedBaseClass((CADDs.FilerObject.eObjectType)315);
            filter.AppendRejectedBaseClass((CADDs.FilerObject.eObjectType)1050);
            filter.AppendRejectedBaseClass((CADDs.FilerObject.eObjectType)1051);
            filter.AppendRejectedBaseClass((CADDs.FilerObject.eObjectType)1054);
            filter.AppendRejectedBaseClass((CADDs.FilerObject.eObjectType)1053);
            filter.AppendRejectedBaseClass((CADDs.FilerObject.eObjectType)218);
            filter.AppendRejectedBaseClass((CADDs.FilerObject.eObjectType)336);
            filter.AppendRejectedBaseClass((CADDs.FilerObject.eObjectType)221);
            filter.AppendRejectedBaseClass((CADDs.FilerObject.eObjectType)335);

            return filter;
        }

        // Cache to use in other functions
        private static CADAts.ClassTypeFilter _sFilter;

        public static CADAts.ClassTypeFilter GetFilterForRvtUserRelevantObjects()
        {
            if (_sFilter == null)
            {
                _sFilter = GetBaseFilterForUserRelevantObjects();
                // Two more base classes are rejected on top of the base filter, only when the
                // shared filter is first built.
                _sFilter.AppendRejectedBaseClass((CADAts.FilerObject.eObjectType)15);
                _sFilter.AppendRejectedBaseClass((CADAts.FilerObject.eObjectType)376);
            }

            return _sFilter;
        }

        public static Autodesk.AdvanceSteel.CADLink.Database.ObjectId[] GetAllRelevantASElements(Asds.Document doc, bool bIncludeFeatures = false)
        {
            Autodesk.AdvanceSteel.CADLink.Database.ObjectId[] ids = null;
            // The id query and every Open call run inside one DocumentAccess scope on doc, which
            // ends at the closing brace.
            using (new DocumentAccess(doc, true))
            {
                CADDs.DatabaseManager.GetModelObjectIds(out ids, ConverterUtils.GetFilterForRvtUserRelevantObjects());
                
                if(bIncludeFeatures)
                {
                    // Capacity is set at five features per object; the list still grows past that
                    // if needed.
                    List<Autodesk.AdvanceSteel.CADLink.Database.ObjectId> featureIds = new List<Autodesk.AdvanceSteel.CADLink.Database.ObjectId>(ids.Count() * 5);  // make a decent size guess
                    foreach (var id in ids)
                    {
                        var asObject = CADDs.DatabaseManager.Open(id);
                        if (asObject != null)
                        {
                            var atomicElement = asObject as Arc.AtomicElement;
                            if (atomicElement != null)
                            {
                                var features = atomicElement.GetFeatures(false);
                                if (features != null)
                                {
                                    featureIds.AddRange(features);
                                }
                            }
                        }
                    }

                    // When features exist, the result is the features followed by the original
                    // ids; for example, two objects with three features in total give five ids.
                    // When none exist, the original array is returned unchanged.
                    if (featureIds.Count() > 0)
                    {
                        featureIds.AddRange(ids);
                        ids = featureIds.ToArray();
                    }

                }

            }

            return ids;
        }

        /// <summary>
        /// Inclusive test widened by ASExporter.dblTol on both sides: a value equal to min or max
        /// passes, as does one just under tol beyond either bound.
        /// </summary>
        public static bool Between(this double value, double min, double max)
        {
            if ((min - ASExporter.dblTol < value) &&
                (value < max + ASExporter.dblTol))
            {
                return true;
            }
            return false;
        }

        public static bool IsZero(this double d)
        {
            // True only when the magnitude is strictly below ASExporter.dblTol, so a value exactly
            // equal to the tolerance is not zero.
            return ASExporter.dblTol > Math.Abs(d);
        }
    }
}
