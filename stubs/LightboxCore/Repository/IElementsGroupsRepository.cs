// Stands in for the association engine library: IElementsGroupsRepository, a project's element groups.
using System.Collections.Generic;
using LightboxCore.Model;

namespace LightboxCore.Repository
{
    public interface IElementsGroupsRepository : IRepository<ElementsGroup>
    {
        /// <summary>The group of this reference holding exactly these element ids, or null.</summary>
        ElementsGroup Find(int referenceId, IEnumerable<string> elementIds);
        ElementsGroup FindByGroupId(string groupId);
        ElementsGroup FindByGroupId(int groupId);
        IEnumerable<ElementsGroup> FindByElemIdAndRefId(string elementId, int referenceId);
    }
}
