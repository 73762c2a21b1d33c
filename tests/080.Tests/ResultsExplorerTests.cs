/*
 * Stores a results package on a small analytical model through ResultsAccess and reads it back
 * with the explorer's SdxHeader. The model holds a plan view, beam 10 and load cases 20 and 21.
 * DocumentWithPackage writes the model to a temp file and opens it, then in one transaction
 * creates a package with an X domain measurement and a bar-local moment, gives each load case
 * three stations with its moment at the middle one, marks the package succeeded and finishes it.
 * The tests check the load cases, elements and result kinds the header finds, the LTD tree built
 * from measurements, and reading when the beam is a FamilyInstance.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ResultsBuilder;
using Autodesk.Revit.DB.ResultsBuilder.Storage;
using ResultsExplorer.Sdx;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

public class ResultsExplorerTests
{
    private const string Model = @"{""elements"": [
        {""id"": 1, ""class"": ""ViewPlan"", ""name"": ""Level 1""},
        {""id"": 10, ""class"": ""Structure.AnalyticalMember"", ""category"": ""OST_StructuralFraming"", ""name"": ""Beam"", ""location"": [[0, 0, 0], [19.685, 0, 0]]},
        {""id"": 20, ""class"": ""Structure.LoadCase"", ""name"": ""DL1""},
        {""id"": 21, ""class"": ""Structure.LoadCase"", ""name"": ""LL1""}]}";

    /// <summary>
    /// These ids match the beam and the two load cases in Model.
    /// </summary>
    private static readonly ElementId Beam = new ElementId(10L), Dead = new ElementId(20L), Live = new ElementId(21L);

    private static (Document, ResultsPackage) DocumentWithPackage(string beamClass = "Structure.AnalyticalMember")
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
        // The class string occurs only in the beam's entry, so Replace changes just that element's
        // class.
        File.WriteAllText(path, Model.Replace("Structure.AnalyticalMember", beamClass));
        Document document = new Application().OpenDocumentFile(path);
        Guid guid = Guid.NewGuid();
        using (var transaction = new Transaction(document, "Store results"))
        {
            transaction.Start();
            ResultsPackageBuilder builder = ResultsAccess.CreateResultsAccess(document).CreateResultsPackage(guid, "Static analysis", UnitsSystem.Metric, ResultsPackageTypes.All, "");
            builder.AddMeasurement(DomainResultType.X.ToString(), MeasurementResultType.Domain, SpecTypeId.Length, UnitTypeId.Meters);
            // The moment is stored in kip-feet while the domain is in meters.
            builder.AddMeasurement(LinearResultType.BarForceMy.ToString(), MeasurementResultType.BarLocal, SpecTypeId.Moment, UnitTypeId.KipFeet);
            foreach (var (load, moment) in new[] { (Dead, 10.0), (Live, 4.0) })
            {
                // Both load cases share stations 0, 3 and 6; the moment is 10 for Dead and 4 for
                // Live at station 3 and zero at both ends.
                builder.SetBarResult(Beam, load, DomainResultType.X, new[] { 0.0, 3.0, 6.0 });
                builder.SetBarResult(Beam, load, LinearResultType.BarForceMy, new[] { 0.0, moment, 0.0 });
            }
            // The status is set and the builder finished before the transaction commits.
            builder.SetResultsStatus(ResultsStatus.Succeeded);
            builder.Finish();
            transaction.Commit();
        }
        // Single holds because this document has only the one package just created.
        return (document, ResultsAccess.CreateResultsAccess(document).ResultsPackages.Single());
    }

    [Fact]
    public void TheExplorerHeaderOfAStoredPackageListsItsLoadCasesAndBars()
    {
        var (document, package) = DocumentWithPackage();

        SdxHeader header = SdxHeader.Create();
        header.ReadResultsBuilder(package, document);

        // Ids are sorted by Value, so the check passes whatever order LoadCase lists them in: 20,
        // then 21.
        Assert.Equal(new[] { Dead, Live }, header.LoadCase.Select(lc => lc.Id).OrderBy(id => id.Value));
        // Element is keyed by the element id's long Value.
        Assert.True(header.Element.ContainsKey(Beam.Value));
        // The bending moment maps to the explorer's bar-force result.
        Assert.Contains(header.Result.Values, r => r.Physical == SdxData.EPhysical.I_EVT_FORCE_BAR_MY);
    }

    [Fact]
    public void AnLtdPackageWithoutPointReactionsGetsNoReactionsGroup()
    {
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, Model);
        Document document = new Application().OpenDocumentFile(path);
        using (var transaction = new Transaction(document, "Store results"))
        {
            transaction.Start();
            // This package is of the LtdaAnalysis type and has only the X domain and one
            // "Deflection" multi-curve measurement.
            ResultsPackageBuilder builder = ResultsAccess.CreateResultsAccess(document).CreateResultsPackage(Guid.NewGuid(), "LTD analysis", UnitsSystem.Metric, ResultsPackageTypes.LtdaAnalysis, "");
            builder.AddMeasurement(DomainResultType.X.ToString(), MeasurementResultType.Domain, SpecTypeId.Length, UnitTypeId.Meters);
            builder.AddMeasurement("Deflection", MeasurementResultType.MultiCurveData, SpecTypeId.Length, UnitTypeId.Meters);
            // The arbitrary result is keyed by the same name as its measurement.
            builder.SetArbitraryResult(Beam, Dead, "Deflection", new[] { 0.0, 0.01, 0.0 });
            builder.SetResultsStatus(ResultsStatus.Succeeded);
            builder.Finish();
            transaction.Commit();
        }
        // Filled by GetTreeForLTDAnalysis: each entry pairs a group with its measures and the
        // physical kinds under each.
        var groups = new List<KeyValuePair<SdxData.EGroup, List<KeyValuePair<SdxData.EMeasure, List<SdxData.EPhysical>>>>>();

        SdxHeader.Create().GetTreeForLTDAnalysis(groups, ResultsAccess.CreateResultsAccess(document).ResultsPackages.Single().Measurements);

        // Only a measurement named for point reactions adds the reactions group.
        Assert.DoesNotContain(groups, g => g.Key == SdxData.EGroup.I_VG_LTD_REACTIONS);
    }

    [Fact]
    public void AStoredPackageOnAPhysicalBeamReads()
    {
        // The beam's class becomes FamilyInstance; the header must still list it under the same
        // id.
        var (document, package) = DocumentWithPackage("FamilyInstance");

        SdxHeader header = SdxHeader.Create();
        header.ReadResultsBuilder(package, document);

        Assert.True(header.Element.ContainsKey(Beam.Value));
    }
}
