/*
 * Describes which worksets and elements a relinquish operation should release, and which elements
 * keep their permissions. A null target collection means all, an empty one means none, and a
 * non-empty one means a partial set. The option properties derive this state from the collections,
 * and the count properties record how many items are involved.
 */
namespace Autodesk.Revit.RS.Common.ClientServer.DataContract.Model
{
    using global::System.Collections.Generic;
    using global::System.Runtime.Serialization;

    [DataContract(Name = "RelinquishPermissionsOperationData", Namespace = "http://Autodesk.Revit.RevitServer.DataContract.Model")]
    public class RelinquishPermissionsOperationData
    {
        public RelinquishPermissionsOperationData()
        {
            WorksetsToRelinquish = new List<WorksetPermissionId>();
            ElementsToKeepPermissions = new List<ElementPermissionId>();
            ElementsToRelinquish = new List<ElementPermissionId>();

            // The counts start at zero, matching the empty lists that give the None option.
            WorksetsToRelinquishCount = 0;
            ElementsToRelinquishCount = 0;
        }

        public bool RelinquishWorksets(ICollection<WorksetPermissionId> worksetsToRelinquish)
        {
            // A list is accepted only while nothing is chosen yet. After RelinquishAllWorksets or
            // a non-empty list, the option is All or Partial and the call returns false. An empty
            // list is accepted but leaves the option at None.
            if (RelinquishOptionForWorksets != RelinquishOperationOption.None || worksetsToRelinquish == null)
                return false;

            WorksetsToRelinquishCount = worksetsToRelinquish.Count;
            WorksetsToRelinquish = worksetsToRelinquish;
            return true;
        }

        public void RelinquishAllWorksets(int allMyWorksetsCount)
        {
            WorksetsToRelinquishCount = allMyWorksetsCount;
            // Null marks all worksets, so the count must come from the caller. This call has no
            // guard and overrides any earlier choice.
            WorksetsToRelinquish = null;
        }

        public bool RelinquishKingElements(ICollection<ElementPermissionId> elementsToRelinquish)
        {
            // Follows the same rules as RelinquishWorksets, applied to the element side.
            if (RelinquishOptionForElements != RelinquishOperationOption.None || elementsToRelinquish == null)
                return false;
            
            ElementsToRelinquishCount = elementsToRelinquish.Count;
            ElementsToRelinquish = elementsToRelinquish;
            return true;
        }

        public void RelinquishAllMyKingElements(int allMyKingElementsCount)
        {
            ElementsToRelinquishCount = allMyKingElementsCount;
            ElementsToRelinquish = null;
        }

        public void ElementsToKeepOwnership(ICollection<ElementPermissionId> elementsToKeepPermissions)
        {
            ElementsToKeepPermissions = elementsToKeepPermissions;
        }

        public RelinquishOperationOption RelinquishOptionForWorksets
        {
            get
            {
                if (WorksetsToRelinquish == null)
                    return RelinquishOperationOption.All;
                if (WorksetsToRelinquish.Count == 0)
                    return RelinquishOperationOption.None;
                return RelinquishOperationOption.Partial;
            }
        }

        public RelinquishOperationOption RelinquishOptionForElements
        {
            get
            {
                if (ElementsToRelinquish == null)
                    return RelinquishOperationOption.All;
                if (ElementsToRelinquish.Count == 0)
                    return RelinquishOperationOption.None;
                return RelinquishOperationOption.Partial;
            }
        }

        [DataMember(Name = "WorksetsToRelinquish")]
        public ICollection<WorksetPermissionId> WorksetsToRelinquish { get; private set; }

        [DataMember(Name = "ElementsToRelinquish")]
        public ICollection<ElementPermissionId> ElementsToRelinquish { get; private set; }

        [DataMember(Name = "ElementsToKeepPermissions")]
        public ICollection<ElementPermissionId> ElementsToKeepPermissions { get; private set; }

        /// <summary>
        /// The two counts carry no DataMember attribute, so the data contract serializer leaves
        /// them out.
        /// </summary>
        public int WorksetsToRelinquishCount { get; private set; }

        public int ElementsToRelinquishCount { get; private set; }
    }
}
