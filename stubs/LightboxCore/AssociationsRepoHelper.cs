// Stands in for the association engine library: AssociationsRepoHelper, association look-ups that see through element groups.
using System.Collections.Generic;
using System.Linq;
using LightboxCore.Model;

namespace LightboxCore
{
    public static class AssociationsRepoHelper
    {
        /// <summary>Adds the association unless one with the same ends exists; null when not added.</summary>
        public static Association AddAssociation(string projectId, Association association)
        {
            var repo = Engine.GetAssociationsRepository(projectId);
            if (repo == null || association == null || string.IsNullOrEmpty(association.LocalId) || string.IsNullOrEmpty(association.ExternalId))
                return null;
            if (repo.FindByLocalId(association.LocalId).Any(a => a.ReferenceId == association.ReferenceId && a.ExternalId == association.ExternalId))
                return null;
            return repo.Add(association);
        }

        /// <summary>Associations whose local side is this element or a group holding it.</summary>
        public static IEnumerable<Association> GetAssociationsByLocal(string projectId, string localId)
        {
            var repo = Engine.GetAssociationsRepository(projectId);
            if (repo == null)
                return Enumerable.Empty<Association>();
            return repo.Where(a => a.IsLocalGroup ? GroupHolds(projectId, a.LocalId, localId) : a.LocalId == localId).ToList();
        }

        /// <summary>Associations into this reference whose external side is this element or a group holding it.</summary>
        public static IEnumerable<Association> GetAssociationsByExternal(string projectId, string externalId, int referenceId)
        {
            var repo = Engine.GetAssociationsRepository(projectId);
            if (repo == null)
                return Enumerable.Empty<Association>();
            return repo.FindByExternalReferenceId(referenceId)
                .Where(a => a.IsExternalGroup ? GroupHolds(projectId, a.ExternalId, externalId) : a.ExternalId == externalId).ToList();
        }

        /// <summary>Associations holding the element on either side (the external side within this reference).</summary>
        public static IEnumerable<Association> GetAssociations(string projectId, string elementId, int referenceId)
        {
            return GetAssociationsByLocal(projectId, elementId).Union(GetAssociationsByExternal(projectId, elementId, referenceId), AssociationComparer.Instance).ToList();
        }

        public static bool HasAnyAssociation(string projectId, string elementId, int referenceId)
        {
            if (referenceId == ReferencesRepoHelper.GetLocalProjectReferenceId(projectId))
                return GetAssociations(projectId, elementId, referenceId).Any();
            return GetAssociationsByExternal(projectId, elementId, referenceId).Any();
        }

        public static bool ElementIsLocalInAssociation(string projectId, Association association, string elementId, int referenceId)
        {
            return association != null && (association.IsLocalGroup ? GroupHolds(projectId, association.LocalId, elementId) : association.LocalId == elementId);
        }

        public static bool ElementIsExternalInAssociation(string projectId, Association association, string elementId, int referenceId)
        {
            return association != null && association.ReferenceId == referenceId
                && (association.IsExternalGroup ? GroupHolds(projectId, association.ExternalId, elementId) : association.ExternalId == elementId);
        }

        /// <summary>The id of the association's group (local side first) that holds the element, -1 when none does.</summary>
        public static int ElementsGroupForElementInAssociation(string projectId, Association association, string elementId, int referenceId)
        {
            if (association == null)
                return -1;
            if (association.IsLocalGroup && GroupHolds(projectId, association.LocalId, elementId))
                return int.Parse(association.LocalId);
            if (association.IsExternalGroup && association.ReferenceId == referenceId && GroupHolds(projectId, association.ExternalId, elementId))
                return int.Parse(association.ExternalId);
            return -1;
        }

        /// <summary>The element ids on each side of the association, groups expanded.</summary>
        public static void GetLocalAndExternalElementIdsFromAssociation(string projectId, Association association, out HashSet<string> localIds, out HashSet<string> externalIds)
        {
            localIds = Expand(projectId, association.IsLocalGroup, association.LocalId);
            externalIds = Expand(projectId, association.IsExternalGroup, association.ExternalId);
        }

        private static HashSet<string> Expand(string projectId, bool isGroup, string id)
        {
            if (!isGroup)
                return new HashSet<string> { id };
            var group = Engine.GetElementsGroupsRepository(projectId)?.FindByGroupId(id);
            return group == null ? new HashSet<string>() : new HashSet<string>(group.ElementIds);
        }

        private static bool GroupHolds(string projectId, string groupId, string elementId)
        {
            var group = Engine.GetElementsGroupsRepository(projectId)?.FindByGroupId(groupId);
            return group != null && group.ElementIds.Contains(elementId);
        }

        private class AssociationComparer : IEqualityComparer<Association>
        {
            public static readonly AssociationComparer Instance = new AssociationComparer();
            public bool Equals(Association x, Association y) => x.LocalId == y.LocalId && x.ReferenceId == y.ReferenceId && x.ExternalId == y.ExternalId;
            public int GetHashCode(Association a) => (a.LocalId, a.ReferenceId, a.ExternalId).GetHashCode();
        }
    }
}
