/*
 * Each test opens a new document from the JSON model below, written to its own temp file, so no
 * storage carries over between tests. RenderingSubstitutionUtils stores a substitution GUID on a
 * family type and reads it through that type's instances. SubstitutionSettingsManager keeps a
 * per-document enabled flag. The instance-transform helper changes a transform only for instances
 * of a substituted type. The last test drives the settings view model against an FSettings object,
 * with no document involved.
 */
using System;
using System.IO;
using System.Linq;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using DatasmithRevitExporter;
using DatasmithRevitExporter.Private;
using DatasmithRevitExporter.Substitution;
using Xunit;

// The exporter's per-document storage: a family type's substitution id and the document's substitution switch,
// both kept in extensible storage, and the settings view model.
public class SubstitutionStorageTests
{
    // Type 5 with two placed instances (one mirrored both ways), type 6 with one.
    private const string Model = @"{""elements"": [
        {""id"": 5, ""class"": ""FamilySymbol"", ""name"": ""Chair""},
        {""id"": 6, ""class"": ""FamilySymbol"", ""name"": ""Table""},
        {""id"": 10, ""class"": ""FamilyInstance"", ""name"": ""Chair"", ""typeId"": 5, ""location"": [1, 2, 0]},
        {""id"": 11, ""class"": ""FamilyInstance"", ""name"": ""Chair"", ""typeId"": 5, ""location"": [4, 2, 0],
         ""properties"": {""FacingFlipped"": true, ""HandFlipped"": true}},
        {""id"": 12, ""class"": ""FamilyInstance"", ""name"": ""Table"", ""typeId"": 6, ""location"": [8, 2, 0]}]}";

    private static Document Open()
    {
        // The "N" Guid format gives a unique file name without hyphens; the file is not deleted.
        string path = Path.Combine(Path.GetTempPath(), Guid.NewGuid().ToString("N") + ".json");
        File.WriteAllText(path, Model);
        return new Application().OpenDocumentFile(path);
    }

    private static Element Get(Document document, long id) => document.GetElement(new ElementId(id));

    [Fact]
    public void ASubstitutionStoredOnATypeIsReadBackThroughEachOfItsInstances()
    {
        Document document = Open();
        var guid = Guid.NewGuid();

        // The first store on type 5 reports true.
        Assert.True(RenderingSubstitutionUtils.SetGuidInFamilySymbol(Get(document, 5), guid));

        Assert.Equal(guid, RenderingSubstitutionUtils.GetGuidFromFamilyInstance(Get(document, 10)));
        Assert.Equal(guid, RenderingSubstitutionUtils.GetGuidFromFamilyInstance(Get(document, 11)));
        // Instance 12 belongs to type 6, which was never given a guid.
        Assert.False(RenderingSubstitutionUtils.IsSubstitutionGuidInFamilyInstance(Get(document, 12)));
        // Storing the same guid a second time reports false.
        Assert.False(RenderingSubstitutionUtils.SetGuidInFamilySymbol(Get(document, 5), guid));
        // After the calls no transaction is left open on the document.
        Assert.False(document.IsModifiable);
    }

    [Fact]
    public void TheSubstitutionSwitchIsSavedWithTheDocumentAndStartsOff()
    {
        Document document = Open();
        // A document with nothing stored reads back as disabled.
        Assert.False(SubstitutionSettingsManager.readSettings(document).SubstitutionEnabled);

        SubstitutionSettingsManager.writeSettings(document, new SubstitutionSettingsManager.SubSettings { SubstitutionEnabled = true });
        // Writing twice must still leave exactly one DataStorage element, as the Single check
        // below requires.
        SubstitutionSettingsManager.writeSettings(document, new SubstitutionSettingsManager.SubSettings { SubstitutionEnabled = true });

        Assert.True(SubstitutionSettingsManager.readSettings(document).SubstitutionEnabled);
        Assert.Single(new FilteredElementCollector(document).OfClass(typeof(Autodesk.Revit.DB.ExtensibleStorage.DataStorage)));
    }

    [Fact]
    public void OnlyASubstitutedMirroredInstanceHasItsFlipsUndone()
    {
        Document document = Open();
        var placed = Transform.CreateTranslation(new XYZ(4, 2, 0));
        // Before any substitution, the very same transform object comes back even though instance
        // 11 is flipped both ways.
        Assert.Same(placed, RenderingSubstitutionUtils.GetFamilyInstanceTransform((FamilyInstance)Get(document, 11), placed));

        RenderingSubstitutionUtils.SetGuidInFamilySymbol(Get(document, 5), Guid.NewGuid());
        // Type 5 now has a guid, so its flipped instance 11 gets a new transform.
        Transform unflipped = RenderingSubstitutionUtils.GetFamilyInstanceTransform((FamilyInstance)Get(document, 11), placed);

        // The placed transform has identity axes, so undoing both flips leaves X and Y negated
        // while the origin stays at (4, 2, 0).
        Assert.True(unflipped.BasisX.IsAlmostEqualTo(-XYZ.BasisX));
        Assert.True(unflipped.BasisY.IsAlmostEqualTo(-XYZ.BasisY));
        Assert.True(unflipped.Origin.IsAlmostEqualTo(new XYZ(4, 2, 0)));
        // Instance 10 of the same type is not flipped, so it still gets the placed object back
        // unchanged.
        Assert.Same(placed, RenderingSubstitutionUtils.GetFamilyInstanceTransform((FamilyInstance)Get(document, 10), placed));
    }

    [Fact]
    public void TheSettingsViewModelAddsOnlyNewGroupsAndCommitsThem()
    {
        // The filter already holds the text group, so AddGroups adds only the data group as new.
        var settings = new FSettings { InsertionPoint = FSettings.EInsertionPoint.BasePoint, MetadataParamGroupsFilter = { "autodesk.parameter.group:text-1.0.0" } };
        var viewModel = new DatasmithRevitSettingsViewModel(settings);

        viewModel.AddGroups(new[] { "autodesk.parameter.group:text-1.0.0", "autodesk.parameter.group:data-1.0.0" });
        viewModel.Groups.First(g => g.TypeId.Contains("text")).IsSelected = true;
        // The text group is marked selected and removed, leaving only the data group.
        viewModel.RemoveSelectedGroups();
        viewModel.LevelOfTessellation = 12;
        // Commit writes the groups and the tessellation level back; the insertion point is not
        // changed by the view model and stays BasePoint.
        viewModel.Commit(settings);

        Assert.Equal(new[] { "autodesk.parameter.group:data-1.0.0" }, settings.MetadataParamGroupsFilter);
        Assert.Equal(FSettings.EInsertionPoint.BasePoint, settings.InsertionPoint);
        Assert.Equal(12, settings.LevelOfTesselation);
    }
}
