using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.Revit.DB;

namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    /// <summary>
    /// Proxy for the host template for the Schema connector.
    /// </summary>
    public class RevitProxy : IRevitProxy
    {
        /// <summary>
        /// Revit document.
        /// </summary>
        private Document _document { get; }

        /// <summary>
        /// If the model is a cloud model.
        /// </summary>
        public bool IsCloudModel => _document.IsModelInCloud;

        /// <summary>
        /// If the model is a workshared model.
        /// </summary>
        public bool IsWorksharedModel => _document.IsWorkshared;

        /// <summary>
        /// Create Revit proxy with document.
        /// </summary>
        /// <param name="document">Revit document.</param>
        public RevitProxy(Document document)
        {
            // Every member reads _document without further null checks, so it is rejected here.
            _document = document ?? throw new ArgumentNullException("document");
        }

        /// <summary>
        /// Get exported elements of the Revit document.
        /// </summary>
        /// <param name="includeGeometricClosure">This argument is used in Civil 3D.</param>
        /// <returns>All exported elements.</returns>
        public IEnumerable<IElementProxy> GetExportedElements(bool includeGeometricClosure)
        {
            FilteredElementCollector collector = new FilteredElementCollector(_document);
            var filter = FilteredElementCollectorHelper.InitializeFilterForElementsExcludingCategories();
            // The query is lazy; the collector runs and proxies are created only when the caller
            // enumerates, each time it does.
            return collector.WherePasses(filter).Where(e => e != null).Select(ElementProxyFactory.CreateElementProxy);
        }

        /// <summary>
        /// Get element closure of closure elements.
        /// </summary>
        /// <param name="closure">Closure mapping with element id (KEY) and parameter names (VALUE).</param>
        /// <returns>Element closure proxy.</returns>
        public IEnumerable<IElementProxy> GetClosureElements(IDictionary<long, ISet<string>> closure)
        {
            return closure.Select(pair =>
            {
                // The invalid id is skipped before the document lookup; ids whose element is not
                // found also yield null and are filtered out.
                if (ElementId.InvalidElementId.Value == pair.Key)
                {
                    return null;
                }
                Element element = _document.GetElement(new ElementId(pair.Key));
                if (element != null)
                {
                    return ElementProxyFactory.CreateClosureElementProxy(element, pair.Value);
                }
                return null;
            }).Where(clousureElem => clousureElem != null);
        }

        /// <summary>
        /// Get user created parameters in the Revit document.
        /// </summary>
        /// <returns>User created paramters.</returns>
        public IEnumerable<IInternalDefinitionProxy> GetUserCreatedParameters()
        {
            // Keyed by definition id, so the first definition seen for an id wins, and
            // ParameterElement definitions from step 1 take precedence over those from family
            // elements.
            var definitionIdToDefinitionMap = new Dictionary<long, IInternalDefinitionProxy>();

            // Step 1: Collect all user created parameter elements in the Revit file
            //  => They can directly provide the definition for the custom parameters
            // Note: This allows the exporter to get definition only for custom created parameters. 
            //       And the user will not able to edit the built-in parameters because definitions have been exported for custom-parameters.
            FilteredElementCollector collector = new FilteredElementCollector(_document);
            ElementFilter filter = new ElementClassFilter(typeof(ParameterElement));
            collector.WherePasses(filter).Cast<ParameterElement>().Where(paramElem => paramElem != null).Aggregate(definitionIdToDefinitionMap, (map, paramElem) =>
            {
                InternalDefinition definition = paramElem.GetDefinition();
                if (definition != null)
                {
                    ElementId id = definition.Id;
                    // Only positive ids are kept, which removes built-in definitions, which have
                    // negative ids.
                    if (id.Value > 0 && !map.ContainsKey(id.Value)) // Filter our all negative ids and duplications by ids
                    {
                        map[id.Value] = DefinitionProxyFactory.CreateDefinitionProxy(definition);
                    }
                }

                return map;
            });

            // Step 2: User created parameters may be binded to FamilyInstance or FamilySymbol.
            // In this case, users can not directly access the definition via dictionary binding to Pin Model, so collect these definitions specifically.
            FilteredElementCollector collector2 = new FilteredElementCollector(_document);
            ElementFilter filter2 = new LogicalOrFilter(new ElementClassFilter(typeof(FamilyInstance)), new ElementClassFilter(typeof(FamilySymbol)));
            // Parameters from FamilyInstance and FamilySymbol elements are scanned so that
            // definitions reached only through them are also collected.
            collector2.WherePasses(filter2).SelectMany(elem => elem.Parameters == null ? Enumerable.Empty<Parameter>() : elem.Parameters.Cast<Parameter>()).Where(param => param != null)
                .Aggregate(definitionIdToDefinitionMap, (map, param) =>
            {
                // Non-internal definitions fail the 'as' cast and are ignored.
                InternalDefinition definition = param.Definition as InternalDefinition;
                if (definition != null)
                {
                    ElementId id = definition.Id;
                    if (id.Value > 0 && !map.ContainsKey(id.Value)) // Filter our all negative ids and duplications by ids
                    {
                        map[id.Value] = DefinitionProxyFactory.CreateDefinitionProxy(definition);
                    }
                }

                return map;
            });

            // The result is materialised here, unlike GetExportedElements.
            return definitionIdToDefinitionMap.Values.ToList();
        }

        /// <summary>
        /// Get changed elements.
        /// </summary>
        /// <param name="episode">Revit episode id.</param>
        /// <param name="createElements">Created elements.</param>
        /// <param name="updateElements">Updated elements.</param>
        /// <param name="deleteElementIds">Deleted elements.</param>
        public void GetChangedElements(Guid episode, out HashSet<IElementProxy> createElements, out HashSet<IElementProxy> updateElements, out HashSet<long> deleteElementIds)
        {
            var filter = FilteredElementCollectorHelper.InitializeFilterForElementsExcludingCategories();

            DocumentDifference documentDifference;
            // The non-public in-memory variant is used when present, and the public
            // GetChangedElements is the fallback.
            MethodInfo methodInfo = typeof(Document).GetMethod("GetElementsChangedInMemory", BindingFlags.NonPublic | BindingFlags.Instance);
            if (methodInfo != null)
            {
                // Currently we leverage an experimental API to compute case belows:
                //  1) Elements in Mark B affected by event run from Mark A to Mark B;
                //  2) Elements in Mark A which become Mark B affect by event run from Mark A to Mark B
                // We may ask decide to use this API officially in the future Revit version.
                documentDifference = (DocumentDifference)methodInfo.Invoke(_document, new object[] { episode });
            }
            else
            {
                // The public API is used when the reflected method does not exist.
                documentDifference = _document.GetChangedElements(episode);
            }

            if (documentDifference != null)
            {
                // Elements that no longer resolve, or that fail the category-exclusion filter, are
                // dropped from both the created and updated sets.
                createElements = documentDifference.GetCreatedElementIds().Select(_document.GetElement).Where(elem => elem != null && filter.PassesFilter(elem)).Select(ElementProxyFactory.CreateElementProxy).ToHashSet();
                updateElements = documentDifference.GetModifiedElementIds().Select(_document.GetElement).Where(elem => elem != null && filter.PassesFilter(elem)).Select(ElementProxyFactory.CreateElementProxy).ToHashSet();
                // Deleted ids skip the filter because their elements can no longer be fetched.
                deleteElementIds = documentDifference.GetDeletedElementIds().Select(id => id.Value).ToHashSet();
            }
            else
            {
                // The out sets are always assigned, empty when no difference is available.
                createElements = new HashSet<IElementProxy>();
                updateElements = new HashSet<IElementProxy>();
                deleteElementIds = new HashSet<long>();
            }
        }

        /// <summary>
        /// Get project location element.
        /// </summary>
        /// <returns>Project lcoation element.</returns>
        public IElementProxy GetProjectLocationElement()
        {
            ProjectLocation projectLocation = _document.ActiveProjectLocation;
            if (projectLocation != null)
            {
                return ElementProxyFactory.CreateElementProxy(projectLocation);
            }

            return null;
        }
      
        /// <summary>
        /// Get category schema type ids in the Revit document.
        /// </summary>
        /// <returns>Category schema type ids in the Revit document.</returns>
        public HashSet<string> GetCategorySchemaTypeIdSet()
        {
            HashSet<string> categorySchemaTypeIdSet = new HashSet<string>();
            foreach (Category item in _document.Settings.Categories)
            {
                // The null-conditional yields null for a null category, and HasValue then skips
                // it.
                BuiltInCategory? builtInCategory = item?.BuiltInCategory;
                if (builtInCategory.HasValue && builtInCategory.Value != BuiltInCategory.INVALID)
                {
                    // Categories with no type id are left out; the set also removes duplicates.
                    var categoryDataTypeId = Category.GetBuiltInCategoryTypeId(item.BuiltInCategory)?.TypeId;
                    if (categoryDataTypeId != null)
                    {
                        categorySchemaTypeIdSet.Add(categoryDataTypeId);
                    }
                }
            }
            return categorySchemaTypeIdSet;
        }

        /// <summary>
        /// Return Revit local model path if it is a local mode, or return central model path if it is workshared.
        /// </summary>
        /// <returns>Revit local model path or central model path.</returns>
        public string GetPathName()
        {
            return _document.PathName;
        }

        /// <summary>
        /// Get Revit model guid of a Revit cloud model.
        /// </summary>
        /// <returns>Revit model guid.</returns>
        public Guid GetModelGuid()
        {
            // Non-cloud models return Guid.Empty instead of calling GetCloudModelPath.
            if (!_document.IsModelInCloud)
            {
                return Guid.Empty;
            }
            return _document.GetCloudModelPath().GetModelGUID();
        }

        /// <summary>
        /// Get revit api version in System.Version format.
        /// </summary>
        /// <returns>Revit application version.</returns>
        public Version GetRevitAPIVersion()
        {
            // The Version constructor throws if VersionBuild is not in dotted numeric form.
            return new Version(_document.Application.VersionBuild);
        }

        /// <summary>
        /// Get revit api application's version name.
        /// </summary>
        /// <returns>Revit application version name.</returns>
        public string GetRevitVersionName()
        {
            return _document.Application.VersionName;
        }
    }
}
