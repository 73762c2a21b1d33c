/*
 * A UnitOfWork records the repository changes made for one project between its construction and
 * Commit. Commit hands a ChangeSet to the commit helper. Disposing without Commit reverts the
 * repositories, and an add followed by a remove cancels out. A ChangeSet can be undone, and its
 * inverse reapplies it. xunit builds a new instance for each test, so each test gets a fresh
 * project id and helper, and the engine is initialized again.
 */
using System.Collections.Generic;
using System.Linq;
using LightboxCore;
using LightboxCore.Model;
using LightboxCoreImpl;
using LightboxCoreImpl.UnitOfWork;
using Xunit;

public class UnitOfWorkTests
{
    private class Helper : IChangesCommitHelper
    {
        /// <summary>
        /// Records the committed change sets so the tests can inspect them.
        /// </summary>
        public readonly List<ChangeSet> Committed = new List<ChangeSet>();
        public void CommitChanges(string strLightboxProjectId, ChangeSet cs) => Committed.Add(cs);
    }

    private readonly string m_project = System.Guid.NewGuid().ToString();
    private readonly Helper m_helper = new Helper();

    public UnitOfWorkTests() => DefaultLightboxServiceInitializer.InitializeLightboxEngine();

    [Fact]
    public void CommitHandsTheChangesToTheHelper()
    {
        using (var uow = new UnitOfWork(m_project, m_helper))
        {
            Engine.GetAssociationsRepository(m_project).Add(new Association("1", 0, "2", -1, -1));
            uow.Commit();
        }
        var added = m_helper.Committed.Single().GetRepoData<Association>().EntsAdded.Values.Single();
        // The association's first constructor argument becomes LocalId and the third becomes
        // ExternalId.
        Assert.Equal(("1", "2"), (added.LocalId, added.ExternalId));
        Assert.Single(Engine.GetAssociationsRepository(m_project));
    }

    [Fact]
    public void DisposingWithoutCommitRevertsTheRepositories()
    {
        var refs = Engine.GetReferencesRepository(m_project);
        // This reference is added before the unit of work starts, so reverting the unit must
        // restore it, not drop it.
        Reference kept = refs.Add(new Reference { ProjectId = "p", LineageId = "a" });
        using (new UnitOfWork(m_project, m_helper))
        {
            refs.Remove(kept);
            refs.Add(new Reference { ProjectId = "p", LineageId = "b" });
        }
        Assert.Empty(m_helper.Committed);
        Assert.Equal(new[] { "a" }, refs.Select(r => r.LineageId));
    }

    [Fact]
    public void AddThenRemoveInOneUnitLeavesNoChange()
    {
        var repo = Engine.GetAssociationsRepository(m_project);
        using (var uow = new UnitOfWork(m_project, m_helper))
        {
            Association a = repo.Add(new Association("5", 0, "6", -1, -1));
            repo.Remove(a);
            // The add and the remove cancel out, so the change set is empty and Commit hands
            // nothing to the helper.
            Assert.False(uow.Changes.Any());
            uow.Commit();
        }
        Assert.Empty(m_helper.Committed);
    }

    [Fact]
    public void InverseUndoesAModification()
    {
        var groups = Engine.GetElementsGroupsRepository(m_project);
        ElementsGroup g = groups.Add(new ElementsGroup { ReferenceId = 0, ElementIds = new SortedSet<string> { "1", "2" } });
        ChangeSet cs;
        using (var uow = new UnitOfWork(m_project, m_helper))
        {
            g.ElementIds.Add("3");
            groups.Update(g);
            uow.Commit();
            // Changes can still be read after Commit.
            cs = uow.Changes;
        }
        // Undoing restores the element ids from before the update. Undoing the inverse applies the
        // update again.
        cs.UndoChanges();
        Assert.Equal(new[] { "1", "2" }, groups.FindByGroupId(g.Id).ElementIds);
        cs.GetInverse().UndoChanges();
        Assert.Equal(new[] { "1", "2", "3" }, groups.FindByGroupId(g.Id).ElementIds);
    }
}
