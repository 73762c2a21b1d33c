using System;
using System.Collections.Generic;

namespace Autodesk.Revit.DB.ResultsBuilder.RemoteResults
{
    /// <summary>
    /// A provider's description of one of its packages: what it is, where its results come from and how far it is loaded.
    /// </summary>
    public class ResultsPackageDescriptor
    {
        public ResultsPackageDescriptor(IResultsProvider provider, Guid packageGuid, string packageName)
        {
            Provider = provider;
            PackageGuid = packageGuid;
            PackageName = packageName;
            CreationTime = DateTimeOffset.Now;
            ResultsPackageTypes = ResultsPackageTypes.All;
            UnitsSystem = UnitsSystem.Metric;
            State = ResultsPackageState.New;
        }

        public IResultsProvider Provider { get; set; }

        public Guid PackageGuid { get; set; }

        public string PackageName { get; set; }

        public string PackageDescription { get; set; }

        public ResultsPackageProviderType Type { get; set; }

        public ResultsPackageState State { get; set; }

        public ResultsStatus ResultsStatus { get; set; }

        public UnitsSystem UnitsSystem { get; set; }

        public ResultsPackageTypes ResultsPackageTypes { get; set; }

        public DateTimeOffset CreationTime { get; set; }

        public Guid ModelId { get; set; }

        public string ModelName { get; set; }

        public string ModelInfo { get; set; }

        public string ProviderName { get; set; }

        public string AnalysisName { get; set; }

        public string AnalysisInfo { get; set; }

        /// <summary>
        /// The loads and elements of the package; null keeps the package's own.
        /// </summary>
        public List<ElementId> Loads { get; set; }

        public List<ElementId> Elements { get; set; }

        public IList<MeasurementDescription> Measurements { get; set; }

        /// <summary>
        /// The package made from the descriptor once it was asked for.
        /// </summary>
        public ResultsPackage ResultsPackage { get; internal set; }
    }
}
