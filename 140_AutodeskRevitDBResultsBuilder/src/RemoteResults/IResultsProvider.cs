using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// A source of results packages outside the document (a results provider); it registers with ResultsProvidersManager.
    /// </summary>
    public interface IResultsProvider
    {
        Guid GUID { get; }

        string Name { get; }

        string VendorId { get; }

        string VendorDescription { get; }

        ProviderStatus Status { get; }

        /// <summary>
        /// The descriptors of the provider's packages for the document; an asynchronous call answers later through ResultsPackageChanged.
        /// </summary>
        IList<ResultsPackageDescriptor> Get(GetType type, Document document, ControlType controlType);

        /// <summary>
        /// Fills the packages with their results through their builders.
        /// </summary>
        void Load(IList<ResultsPackage> packages, Document document, ControlType controlType);

        /// <summary>
        /// Fills a queryable package with the asked results of the elements and load cases.
        /// </summary>
        void Query<T>(ResultsPackage package, ICollection<ElementId> elementIds, ICollection<ElementId> loadCases, ICollection<T> resultTypes, Document document, ControlType controlType);

        void Update(UpdateType type, Document document, IList<ResultsPackageDescriptor> descriptors, ControlType controlType);

        object Action(ProviderAction action, object arguments);

        event ResultsChanged ResultsPackageChanged;
    }
}
