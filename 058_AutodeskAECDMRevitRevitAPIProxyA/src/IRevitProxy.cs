using System;
using System.Collections.Generic;

namespace Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions
{
    /// <summary>
    /// Entry point to the host model. Both full exports (GetExportedElements) and incremental ones
    /// (GetChangedElements) go through it.
    /// </summary>
    public interface IRevitProxy
    {
        /// <summary>
        /// Get a list of elements need to export
        /// </summary>
        IEnumerable<IElementProxy> GetExportedElements(bool includeGeometricClosure = false);

        /// <summary>
        /// Get a list of all User-Created Revit Custom Parameters in the model
        /// </summary>
        IEnumerable<IInternalDefinitionProxy> GetUserCreatedParameters();

        /// <summary>
        /// Get all the changed element since last episode
        /// </summary>
        void GetChangedElements(Guid episode,
            out HashSet<IElementProxy> createElements,
            out HashSet<IElementProxy> updateElements,
            out HashSet<long> deleteElementIds);

        /// <summary>
        /// get the geometric closure element as enumerable by provided closure info.
        /// </summary>
        IEnumerable<IElementProxy> GetClosureElements(IDictionary<long, ISet<string>> closure);

        /// <summary>
        /// Gets project location element proxy
        /// </summary>
        IElementProxy GetProjectLocationElement();

        /// <summary>
        /// Get Model GUID
        /// </summary>
        Guid GetModelGuid();

        /// <summary>
        /// Whether it is a cloud model
        /// </summary>
        bool IsCloudModel { get; }

        /// <summary>
        /// Whether it is a workshared model
        /// </summary>
        bool IsWorksharedModel { get; }

        /// <summary>
        /// Get Revit API version number
        /// </summary>
        Version GetRevitAPIVersion();

        /// <summary>
        /// Get Revit version name
        /// </summary>
        string GetRevitVersionName();

        /// <summary>
        /// Get Revit category schema set
        /// </summary>
        HashSet<string> GetCategorySchemaTypeIdSet();

        /// <summary>
        /// Get the active Revit document path name
        /// </summary>
        string GetPathName();
    }
}
