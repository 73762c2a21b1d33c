/*
 * Integration tests for analytical-to-physical associations. The tests start both DB applications
 * once on a shared Application and open a fresh two-element JSON model for each test. They check
 * that an association lands both in the engine's repository and in the document's
 * "LB_Associations" local storage. They then follow it through element deletion, undo and redo via
 * the helper server, a reference to another model, a refused pairing, and a merge with a central
 * model's storage.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.LightboxDB;
using Autodesk.Revit.ApplicationServices;
using Autodesk.Revit.DB;
using Autodesk.Revit.DB.ExternalService;
using Autodesk.Revit.DB.Structure;
using LightboxCore;
using Xunit;

public class AssociationRoundTripTests
{
    /// <summary>
    /// Static, so the applications started in the static constructor stay registered for every test
    /// in the class.
    /// </summary>
    private static readonly Application s_application = new Application();
    /// <summary>
    /// xUnit creates a new instance for each test, so each test gets its own document.
    /// </summary>
    private readonly Document m_doc;

    static AssociationRoundTripTests()
    {
        // Both applications are started on wrappers of the same Application before any document is
        // opened.
        new Autodesk.CoordinationModelDB.CoordinationModelDBApplication().OnStartup(new ControlledApplication(s_application));
        new Main().OnStartup(new ControlledApplication(s_application));
    }

    public AssociationRoundTripTests()
    {
        // A random file name keeps models apart. Element 30 is a framing beam and element 31 an
        // analytical member, both running from (0,0,10) to (20,0,10).
        string path = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
        File.WriteAllText(path, "{\"elements\":[" +
            "{\"id\":30,\"category\":\"OST_StructuralFraming\",\"name\":\"Beam\",\"location\":[[0,0,10],[20,0,10]]}," +
            "{\"id\":31,\"category\":\"OST_AnalyticalMember\",\"name\":\"Member\",\"location\":[[0,0,10],[20,0,10]]}]}");
        m_doc = s_application.OpenDocumentFile(path);
    }

    /// <summary>
    /// Read from the document on each access, creating the project id the first time.
    /// </summary>
    private string ProjectId => RevitRepoStorageHelper.GetOrCreateLightboxProjectId(m_doc);

    private void Associate()
    {
        using (var t = new Transaction(m_doc, "Associate"))
        {
            t.Start();
            // The first set holds the analytical element (31) and the second the physical one
            // (30); the change is committed before any test reads the stores.
            AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(m_doc)
                .AddAssociation(new HashSet<ElementId> { new ElementId(31) }, new HashSet<ElementId> { new ElementId(30) });
            t.Commit();
        }
    }

    [Fact]
    public void AssociationIsRemovedWhenItsElementIsDeleted()
    {
        Associate();
        Assert.Single(Engine.GetAssociationsRepository(ProjectId));
        // The stored JSON names the physical element 30 as LocalId.
        Assert.Contains("\"LocalId\":\"30\"", GenericRepoLocalStorage.GetGenericRepoLocalStorage(m_doc).GetRepoData("LB_Associations").Single().Value);

        using (var t = new Transaction(m_doc, "Delete"))
        {
            t.Start();
            // Deleting only the analytical side is enough to clear the association from both
            // stores, as the next asserts check.
            m_doc.Delete(new ElementId(31));
            t.Commit();
        }
        Assert.Empty(Engine.GetAssociationsRepository(ProjectId));
        Assert.Empty(GenericRepoLocalStorage.GetGenericRepoLocalStorage(m_doc).GetRepoData("LB_Associations"));
    }

    [Fact]
    public void UndoAndRedoGoThroughTheRepositoryHelperServer()
    {
        Associate();
        var storage = GenericRepoLocalStorage.GetGenericRepoLocalStorage(m_doc);
        // The last registered undo info is the one created by the Associate transaction.
        var undoId = storage.GetRegisteredUndoInfos().Last();
        var service = (SingleServerService)ExternalServiceRegistry.GetService(ExternalServices.BuiltInExternalServices.GenericRepoHelperService);
        // The helper is the active server of a single-server service, fetched by its active id.
        var helper = (IGenericRepoHelperServer)service.GetServer(service.GetActiveServerId());

        helper.Undo(m_doc, undoId);
        Assert.Empty(Engine.GetAssociationsRepository(ProjectId));
        Assert.Empty(storage.GetRepoData("LB_Associations"));

        // Redo with the same id restores the association with physical LocalId "30" in both
        // stores.
        helper.Redo(m_doc, undoId);
        Assert.Equal("30", Engine.GetAssociationsRepository(ProjectId).Single().LocalId);
        Assert.Single(storage.GetRepoData("LB_Associations"));
    }

    [Fact]
    public void TheExternalSideOfALinkedAssociationIsNoHostElement()
    {
        Associate();
        // Element 31 of another model, under a reference that is not the local project's.
        var linked = new LightboxCore.Model.Association("30", ReferencesRepoHelper.GetLocalProjectReferenceId(ProjectId) + 1, "31", -1, 0);
        IList<Reference> refs = new List<Reference>();

        Utils.GetRvtReferences(m_doc, ProjectId, linked, ref refs);

        // Only the local side, element 30, is expected; the external "31" under the foreign
        // reference must not resolve to this model's element 31.
        Assert.Equal(new[] { 30L }, refs.Select(r => r.ElementId.Value));
    }

    [Fact]
    public void AssociatingTwoPhysicalElementsIsRefused()
    {
        using (var t = new Transaction(m_doc, "Associate"))
        {
            t.Start();
            AnalyticalToPhysicalAssociationManager.GetAnalyticalToPhysicalAssociationManager(m_doc)
                .AddAssociation(new HashSet<ElementId> { new ElementId(30) }, new HashSet<ElementId> { new ElementId(30) });
            t.Commit();
        }
        // Giving element 30 as both analytical and physical side must leave the engine repository
        // empty.
        Assert.Empty(Engine.GetAssociationsRepository(ProjectId));
    }

    [Fact]
    public void SyncMapsALocalGroupThatCentralAlreadyHasToCentralsGroupId()
    {
        // Another user synced the same group (reference 1, element 7) to central as group 0;
        // locally it was added as group 5, with an association to it.
        string centralPath = Path.Combine(Path.GetTempPath(), Path.GetRandomFileName() + ".json");
        File.WriteAllText(centralPath, "{\"elements\":[]}");
        // The central model has no elements; only its local storage matters, seeded with group 0
        // in the main group repo.
        var central = GenericRepoLocalStorage.GetGenericRepoLocalStorage(s_application.OpenDocumentFile(centralPath));
        central.SetRepoData(RevitRepoStorageHelper.GetRepoName<LightboxCore.Model.ElementsGroup>(),
            new Dictionary<string, string> { ["g"] = "{\"Id\":0,\"ReferenceId\":1,\"ElementIds\":[\"7\"]}" });
        var local = GenericRepoLocalStorage.GetGenericRepoLocalStorage(m_doc);
        // GetRepoName_LocalAdd names a separate repo for local additions that are not yet synced,
        // apart from the main repo named by GetRepoName.
        local.SetRepoData(RevitRepoStorageHelper.GetRepoName_LocalAdd<LightboxCore.Model.ElementsGroup>(),
            new Dictionary<string, string> { ["g"] = "{\"Id\":5,\"ReferenceId\":1,\"ElementIds\":[\"7\"]}" });
        local.SetRepoData(RevitRepoStorageHelper.GetRepoName_LocalAdd<LightboxCore.Model.Association>(),
            new Dictionary<string, string> { ["a"] = "{\"LocalId\":\"5\",\"ReferenceId\":1,\"ExternalId\":\"e\",\"IsLocalGroup\":true}" });

        // The empty set passes no element ids to the merge.
        RevitRepoStorageHelper.Instance.MergeIntoSelf(m_doc, central, new HashSet<ElementId>());

        // After the merge the main group repo holds one group, not two, and the association's
        // LocalId is rewritten from "5" to central's "0".
        Assert.Single(local.GetRepoData(RevitRepoStorageHelper.GetRepoName<LightboxCore.Model.ElementsGroup>()));
        Assert.Contains("\"LocalId\":\"0\"", local.GetRepoData(RevitRepoStorageHelper.GetRepoName<LightboxCore.Model.Association>()).Single().Value);
    }
}
