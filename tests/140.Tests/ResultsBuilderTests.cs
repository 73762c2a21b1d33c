/*
 * Checks the structural analysis results builder: packages written into a document's storage
 * through a transaction, reading them back with load combinations worked out from their
 * components, and the updater that marks results out of date. Every test opens its own copy of one
 * small model with a new Application. That model has one analytical beam, dead and live load
 * cases, and a ULS combination of 1.35 × dead + 1.5 × live. Tests write results with
 * ResultsPackageBuilder inside a transaction, then read them through a fresh ResultsAccess. No
 * results are stored for the combination itself, so every combination value checked here is worked
 * out on read from the two load cases. Other tests register the updater or add a remote descriptor
 * and make a change to see the status move to OutOfDate.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.RemoteResults;
using Autodesk.Revit.DB.ResultsBuilder.Storage;
using Autodesk.Revit.DB.Structure;
using Autodesk.Revit.UI;
using Xunit;

// The results service, its schemas and the updater registry are process-wide, as in the host.
[assembly: CollectionBehavior(DisableTestParallelization = true)]

/// <summary>
/// The JSON has no components for the combination, so Open sets them after loading, and every
/// combination value depends on that step.
/// </summary>
public class ResultsBuilderTests
{
    // Beam 10 with load cases 20 (dead) and 21 (live), and combination 22 = 1.35 dead + 1.5 live.
    private const string Model = @"{""elements"": [
        {""id"": 1, ""class"": ""ViewPlan"", ""name"": ""Level 1""},
        {""id"": 10, ""class"": ""Structure.AnalyticalMember"", ""name"": ""Beam""},
        {""id"": 20, ""class"": ""Structure.LoadCase"", ""name"": ""DL1""},
        {""id"": 21, ""class"": ""Structure.LoadCase"", ""name"": ""LL1""},
        {""id"": 22, ""class"": ""Structure.LoadCombination"", ""name"": ""ULS""}]}";

    /// <summary>
    /// These ids match the JSON ids of the beam (10), the load cases (20 and 21) and the
    /// combination (22).
    /// </summary>
    private static readonly ElementId Beam = new ElementId(10L), Dead = new ElementId(20L), Live = new ElementId(21L), Uls = new ElementId(22L);

    /// <summary>
    /// Each call writes the model to a new temporary file, so every test gets its own document.
    /// </summary>
    private static Document Open(Application application)
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, Model);
        Document document = application.OpenDocumentFile(path);
        ((LoadCombination)document.GetElement(Uls)).SetComponents(new List<LoadComponent> { new LoadComponent(Dead, 1.35), new LoadComponent(Live, 1.5) });
        // The combination already holds its 1.35 and 1.5 factors when the document is returned.
        return document;
    }

    /// <summary>Stores a package with the bending moment of the beam at three points under both load cases, as a provider's builder does.</summary>
    private static Guid StorePackage(Document document)
    {
        // The GUID is returned so that callers can match the stored package.
        Guid guid = Guid.NewGuid();
        // All builder calls run inside this transaction, and the assertion on the commit status
        // makes a failed write fail the test.
        using var transaction = new Transaction(document, "Store results");
        transaction.Start();
        ResultsPackageBuilder builder = ResultsAccess.CreateResultsAccess(document).CreateResultsPackage(guid, "Static analysis", UnitsSystem.Metric, ResultsPackageTypes.All, "");
        builder.SetAnalysisName("Linear static");
        // The X domain measurement gives the stations along the bar, and My gives the moments at
        // those stations, in kip-feet.
        builder.AddMeasurement(DomainResultType.X.ToString(), MeasurementResultType.Domain, SpecTypeId.Length, UnitTypeId.Meters);
        builder.AddMeasurement(LinearResultType.My.ToString(), MeasurementResultType.Bar, SpecTypeId.Moment, UnitTypeId.KipFeet);
        // Both load cases share the stations 0, 3 and 6. The dead load peaks at 10 at mid-span and
        // the live load at 4.
        builder.SetBarResult(Beam, Dead, DomainResultType.X, new[] { 0.0, 3.0, 6.0 });
        builder.SetBarResult(Beam, Dead, LinearResultType.My, new[] { 0.0, 10.0, 0.0 });
        builder.SetBarResult(Beam, Live, DomainResultType.X, new[] { 0.0, 3.0, 6.0 });
        builder.SetBarResult(Beam, Live, LinearResultType.My, new[] { 0.0, 4.0, 0.0 });
        // The status stored here is the one checked after reading back.
        builder.SetResultsStatus(ResultsStatus.Succeeded);
        // Finish completes the package before the transaction commits.
        builder.Finish();
        Assert.Equal(TransactionStatus.Committed, transaction.Commit());
        return guid;
    }

    [Fact]
    public void APackageStoredInExtensibleStorageIsReadBackWithCombinations()
    {
        var application = new Application();
        Document document = Open(application);
        Guid guid = StorePackage(document);

        // A fresh access reads what the document's storage holds.
        ResultsAccess access = ResultsAccess.CreateResultsAccess(document);
        // Assert.Single shows that storing one package leaves exactly one package in the document.
        ResultsPackage package = Assert.Single(access.ResultsPackages);
        Assert.Equal(guid, package.GUID);
        Assert.Equal("Linear static", package.AnalysisName);
        Assert.Equal(ResultsStatus.Succeeded, package.GetResultsStatus());

        // Dead is read as stored, while Uls has no stored values and is worked out from the
        // combination's components.
        IList<LineGraph> graphs = package.GetLineGraphs(new[] { Beam }, new[] { Dead, Uls }, new[] { LinearResultType.My });
        LineGraph dead = graphs.Single(g => g.LoadId == Dead);
        // U is the station and V the moment. Rounding to six places absorbs floating-point error
        // from unit conversion.
        Assert.Equal(new[] { 0.0, 3.0, 6.0 }, dead.Points.Select(p => Math.Round(p.U, 6)));
        Assert.Equal(new[] { 0.0, 10.0, 0.0 }, dead.Points.Select(p => Math.Round(p.V, 6)));
        // 1.35 × 10 + 1.5 × 4 at mid-span
        Assert.Equal(19.5, graphs.Single(g => g.LoadId == Uls).Points[1].V, 6);
    }

    [Fact]
    public void TheUpdaterMarksThePackageOutOfDateWhenALoadChanges()
    {
        var application = new Application();
        Document document = Open(application);
        Guid guid = StorePackage(document);
        // The updater is registered only after the package is stored, so only the later load
        // change can trigger it.
        ResultsBuilderApplication.RegisterResultsBuilderUpdater();
        var changed = new List<Guid>();
        EventHandler<PackagesStatusChangedEventArgs> handler = (s, e) => changed.AddRange(e.PackageGuids);
        // PackagesStatusChanged is static, so the handler is removed in finally to keep it from
        // collecting events from later tests.
        ResultsAccess.PackagesStatusChanged += handler;
        try
        {
            using (var transaction = new Transaction(document, "Change load"))
            {
                transaction.Start();
                // Only the load case's name changes, and that is enough to mark the package.
                document.GetElement(Live).Name = "LL1 (snow)";
                transaction.Commit();
            }

            // Exactly one notification arrives, carrying only the stored package's GUID.
            Assert.Equal(new[] { guid }, changed);
            // A fresh access reads the OutOfDate status that the updater stored.
            Assert.Equal(ResultsStatus.OutOfDate, ResultsAccess.CreateResultsAccess(document).ResultsPackages.Single().GetResultsStatus());
        }
        finally
        {
            ResultsAccess.PackagesStatusChanged -= handler;
        }
    }

    [Fact]
    public void SurfaceNodeResultsOfACombinationAreOneSummedSetForAllElements()
    {
        var application = new Application();
        Document document = Open(application);
        // This package holds surface results, so it is built here and not with StorePackage.
        using (var transaction = new Transaction(document, "Store results"))
        {
            transaction.Start();
            ResultsPackageBuilder builder = ResultsAccess.CreateResultsAccess(document).CreateResultsPackage(Guid.NewGuid(), "Static analysis", UnitsSystem.Metric, ResultsPackageTypes.All, "");
            foreach (DomainResultType d in new[] { DomainResultType.X, DomainResultType.XN, DomainResultType.YN, DomainResultType.ZN })
                builder.AddMeasurement(d.ToString(), MeasurementResultType.Domain, SpecTypeId.Length, UnitTypeId.Meters);
            builder.AddMeasurement(SurfaceResultType.Mxx.ToString(), MeasurementResultType.Surfaces, SpecTypeId.Moment, UnitTypeId.NewtonMeters);
            foreach (ElementId load in new[] { Dead, Live })
            {
                // XN gives two nodes along x, at 0 and 1, and YN and ZN put both of them at zero.
                builder.SetSurfaceResult(Beam, load, DomainResultType.XN, new[] { 0.0, 1.0 });
                builder.SetSurfaceResult(Beam, load, DomainResultType.YN, new[] { 0.0, 0.0 });
                builder.SetSurfaceResult(Beam, load, DomainResultType.ZN, new[] { 0.0, 0.0 });
                // Dead gives 10 and 20 at the two nodes, live gives 4 and 8.
                builder.SetSurfaceResult(Beam, load, SurfaceResultType.Mxx, load == Dead ? new[] { 10.0, 20.0 } : new[] { 4.0, 8.0 });
            }
            builder.Finish();
            transaction.Commit();
        }

        ResultsPackage package = Assert.Single(ResultsAccess.CreateResultsAccess(document).ResultsPackages);
        // A null element list reads every element; 1.35 × dead + 1.5 × live at each node.
        IList<SurfaceNodeResult> results = package.GetSurfaceNodeResults(null, new[] { Uls }, new[] { SurfaceResultType.Mxx });
        // Node 1 gives 1.35 × 10 + 1.5 × 4 = 19.5, and node 2 gives 1.35 × 20 + 1.5 × 8 = 27 + 12
        // = 39.
        Assert.Equal(new[] { 19.5, 39.0 }, results.Select(r => Math.Round(r.Value, 6)));
    }

    [Fact]
    public void BarNodeResultsOfACombinationAreOneSummedValuePerStation()
    {
        var application = new Application();
        Document document = Open(application);
        using (var transaction = new Transaction(document, "Store results"))
        {
            transaction.Start();
            ResultsPackageBuilder builder = ResultsAccess.CreateResultsAccess(document).CreateResultsPackage(Guid.NewGuid(), "Static analysis", UnitsSystem.Metric, ResultsPackageTypes.All, "");
            builder.AddMeasurement(DomainResultType.X.ToString(), MeasurementResultType.Domain, SpecTypeId.Length, UnitTypeId.Meters);
            builder.AddMeasurement(DomainResultType.XN.ToString(), MeasurementResultType.Domain, SpecTypeId.Length, UnitTypeId.Meters);
            builder.AddMeasurement(LinearResultType.Fx.ToString(), MeasurementResultType.VectorBar, SpecTypeId.Force, UnitTypeId.Newtons);
            foreach (ElementId load in new[] { Dead, Live })
            {
                // Two stations, at 0 and 6, for each load case.
                builder.SetBarResult(Beam, load, DomainResultType.XN, new[] { 0.0, 6.0 });
                // Dead gives Fx 10 and 20, live gives 4 and 8, so the stations come out as 19.5
                // and 39 under ULS.
                builder.SetBarResult(Beam, load, LinearResultType.Fx, load == Dead ? new[] { 10.0, 20.0 } : new[] { 4.0, 8.0 });
            }
            builder.Finish();
            transaction.Commit();
        }

        ResultsPackage package = Assert.Single(ResultsAccess.CreateResultsAccess(document).ResultsPackages);
        // 1.35 × dead + 1.5 × live at each station.
        IList<BarNodeResult> results = package.GetBarNodeResults(new[] { Beam }, new[] { Uls }, new[] { LinearResultType.Fx });
        Assert.Equal(new[] { 19.5, 39.0 }, results.Select(r => Math.Round(r.Value, 6)));
    }

    /// <summary>A reachable provider that keeps its packages remote and gives no answer to actions.</summary>
    private class RemoteProvider : IResultsProvider
    {
        /// <summary>
        /// Each provider instance gets its own GUID.
        /// </summary>
        public Guid GUID { get; } = Guid.NewGuid();
        public string Name => "Remote";
        public string VendorId => "VENDOR";
        public string VendorDescription => "";
        /// <summary>
        /// Reports the provider as accessible, so the descriptor counts as belonging to a reachable
        /// provider.
        /// </summary>
        public ProviderStatus Status => ProviderStatus.Accessible;
        /// <summary>
        /// Returns no descriptors and ignores every request, so the only status that can change is
        /// the one held by the descriptor the test adds.
        /// </summary>
        public IList<ResultsPackageDescriptor> Get(Autodesk.Revit.DB.ResultsBuilder.RemoteResults.GetType type, Document document, ControlType controlType) => null;
        public void Load(IList<ResultsPackage> packages, Document document, ControlType controlType) { }
        public void Query<T>(ResultsPackage package, ICollection<ElementId> elementIds, ICollection<ElementId> loadCases, ICollection<T> resultTypes, Document document, ControlType controlType) { }
        public void Update(UpdateType type, Document document, IList<ResultsPackageDescriptor> descriptors, ControlType controlType) { }
        public object Action(ProviderAction action, object arguments) => null;
        /// <summary>
        /// The event accessors drop every subscriber, so the provider never raises a change itself.
        /// </summary>
        public event ResultsChanged ResultsPackageChanged { add { } remove { } }
    }

    [Fact]
    public void TheUpdaterMarksRemoteDescriptorsOutOfDateWhenAnElementIsAddedToADocumentWithoutPackages()
    {
        var application = new Application();
        Document document = Open(application);
        // The updater is registered on a document with no stored packages, so a remote descriptor
        // is the only thing it can mark.
        ResultsBuilderApplication.RegisterResultsBuilderUpdater();
        // The descriptor starts as Succeeded, so an OutOfDate status afterwards can only come from
        // the updater.
        var descriptor = new ResultsPackageDescriptor(new RemoteProvider(), Guid.NewGuid(), "Remote analysis") { ResultsStatus = ResultsStatus.Succeeded };
        RemoteResultsAccess.AddDescriptors(document, new[] { descriptor }, null);

        using (var transaction = new Transaction(document, "Add level"))
        {
            transaction.Start();
            // Adding any element, here a level at elevation 10, is the change the updater reacts
            // to.
            Level.Create(document, 10.0);
            transaction.Commit();
        }

        // The document still holds no stored packages, so only the remote descriptor can show the
        // updater's effect.
        Assert.Empty(ResultsAccess.CreateResultsAccess(document).ResultsPackages);
        Assert.Equal(ResultsStatus.OutOfDate, descriptor.ResultsStatus);
    }
}
