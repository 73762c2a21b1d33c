/*
 * Tracks changes of referenced items. GetChangesStatusAsync brings the changes repository up to a
 * target version, then sorts one reference's stored changes into added, deleted and modified
 * elements. Versions and changes come from the three virtual fetch methods, which here return
 * faulted tasks with NucleusInternalServerErrorException, so a fetch succeeds only where a
 * subclass overrides them. AcknowledgeObjectChanges removes an element's stored changes. Every
 * repository is obtained from Engine by project id.
 */
using System;
using System.Linq;
using System.Threading.Tasks;
using LightboxCore;
using LightboxCore.Model;
using LightboxCore.Services;

namespace LightboxCoreImpl
{
    /// <summary>
    /// Changes tracking over the cloud change index: the versions and changes of a referenced item
    /// come from the index service, the known changes are kept in the project's changes repository.
    /// </summary>
    public class NucleusChangesTrackingService : IChangesTracker
    {
        public NucleusChangesTrackingService()
        {
        }

        public NucleusChangesTrackingService(NucleusChangesTrackingService engineTracker)
        {
        }

        /// <summary>The item's versions up to the target version (from the index service, which is not reachable here).</summary>
        public virtual Task<ItemVersions> GetVersionsAsync(Reference rf, int targetVer)
        {
            // The error is returned in a faulted task rather than thrown, so it surfaces when the
            // caller awaits.
            return Task.FromException<ItemVersions>(new NucleusInternalServerErrorException("The change index service is not reachable."));
        }

        public virtual Task<ItemVersions> GetVersionsAsync(Reference rf, int currentVer, int previousVer)
        {
            return Task.FromException<ItemVersions>(new NucleusInternalServerErrorException("The change index service is not reachable."));
        }

        public virtual Task<Changes> GetChangesAsync(string lightboxProjectId, int nReferenceId, int nCurrVersion, int nPrevVersion, string curVerUrn, string prevVerUrn, string modelViewName = null)
        {
            return Task.FromException<Changes>(new NucleusInternalServerErrorException("The change index service is not reachable."));
        }

        /// <summary>
        /// The known changes of the reference's associated elements: changes between the last known
        /// version and the target are fetched and stored first when the target is newer.
        /// </summary>
        public async Task<ChangesStatus> GetChangesStatusAsync(string lightboxProjectId, int referenceId, ChangesForAssociatedObjectsFilter filter, int targetVersion)
        {
            var reference = ReferencesRepoHelper.FindReference(lightboxProjectId, referenceId);
            if (reference == null)
                throw new ArgumentException("Unknown reference " + referenceId);
            var changesRepo = Engine.GetChangesRepository(lightboxProjectId);
            // New changes are fetched only when the target is past the last known version and that
            // version is not negative; otherwise only stored changes are read. For example, last
            // known 3 and target 5 fetch the changes between versions 3 and 5.
            if (targetVersion > reference.LastKnownVersion && reference.LastKnownVersion >= 0)
            {
                var versions = await GetVersionsAsync(reference, targetVersion);
                // A version missing from VersionUrns leaves its urn null, and null is passed on to
                // GetChangesAsync.
                versions.VersionUrns.TryGetValue(targetVersion, out string curUrn);
                versions.VersionUrns.TryGetValue(reference.LastKnownVersion, out string prevUrn);
                var changes = await GetChangesAsync(lightboxProjectId, referenceId, targetVersion, reference.LastKnownVersion, curUrn, prevUrn);
                // Only changes the filter accepts are stored, and a null filter takes all of them.
                // Each change is tagged with the reference id so that Find returns it below.
                foreach (var ci in changes.ElementChanges.Where(c => filter == null || filter.Accept(c.ExternalId)))
                {
                    ci.ReferenceId = referenceId;
                    // When the project has no changes repository, the fetched changes are not
                    // stored.
                    changesRepo?.Add(ci);
                }
            }
            // The status version is the larger of target and last known version, so an older
            // target does not lower it.
            var status = new ChangesStatus(referenceId, Math.Max(targetVersion, reference.LastKnownVersion));
            // The filter is applied again to the stored changes, which include ones stored by
            // earlier calls.
            foreach (var ci in changesRepo?.Find(referenceId) ?? Enumerable.Empty<ChangeInfo>())
            {
                if (filter != null && !filter.Accept(ci.ExternalId))
                    continue;
                // Added elements are kept as a list of ids, while deleted and modified ones keep
                // the change keyed by external id, so a later record for the same id replaces an
                // earlier one. Any other change type is skipped.
                if (ci.ChangeType == ChangeTypeEnum.Added)
                    status.AddedElements.Add(ci.ExternalId);
                else if (ci.ChangeType == ChangeTypeEnum.Deleted)
                    status.DeletedElements[ci.ExternalId] = ci;
                else if (ci.ChangeType == ChangeTypeEnum.Modified)
                    status.ModifiedElements[ci.ExternalId] = ci;
            }
            return status;
        }

        public async Task<Changes> GetChangesBetweenVersionsAsync(string lightboxProjectId, int referenceId, VersionInfo current, VersionInfo previous, string modelViewName)
        {
            var reference = ReferencesRepoHelper.FindReference(lightboxProjectId, referenceId);
            if (reference == null)
                throw new ArgumentException("Unknown reference " + referenceId);
            var versions = await GetVersionsAsync(reference, current.VersionNumber, previous.VersionNumber);
            versions.VersionUrns.TryGetValue(current.VersionNumber, out string curUrn);
            versions.VersionUrns.TryGetValue(previous.VersionNumber, out string prevUrn);
            // Urns from the version list are used first, falling back to those carried by the
            // VersionInfo arguments.
            return await GetChangesAsync(lightboxProjectId, referenceId, current.VersionNumber, previous.VersionNumber, curUrn ?? current.Urn, prevUrn ?? previous.Urn, modelViewName);
        }

        /// <summary>The element's known change is acknowledged: it is removed from the changes repository.</summary>
        public bool AcknowledgeObjectChanges(string lightboxProjectId, int referenceId, string externalId)
        {
            var repo = Engine.GetChangesRepository(lightboxProjectId);
            // A missing repository, or no stored change for the element, gives false; otherwise
            // all of the element's changes in this reference are removed.
            var changes = repo?.Find(referenceId).Where(c => c.ExternalId == externalId).ToList();
            if (changes == null || changes.Count == 0)
                return false;
            repo.RemoveRange(changes);
            return true;
        }
    }
}
