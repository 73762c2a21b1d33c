using System.Collections.Generic;
using System.Linq;
using System.Threading;
using System.Threading.Tasks;
using Autodesk.Http.Reflection;

using Autodesk.C4R.Model.Client.DataContracts;

namespace Autodesk.C4R.Model.Client
{
   //This is an Aggregate data retrieve utility that facilitates users to read the concurrent model permission without causing ETag mismatch.
   //Pages after the first one are requested with the optional parameters 'BaseModelVersionForAeSnapshots' and 'BaseOeElementId' taken from the prior response,
   //and without the 'If-None-Match' header, so that changes made to the model while paging do not fail the read.
   public class GetAllPermissionsHelper
   {
      #region Public Members
      /// <summary>
      /// Holds the snapshot infos of the most recent successful page only, while
      /// AggregatedPageResponse accumulates those of every page.
      /// </summary>
      public IEnumerable<DownloadableResourceInfo> CurrentPageAESnapshotInfos { get; private set; }

      /// <summary>
      /// Fetches the next page and folds it into AggregatedPageResponse; returns true only when
      /// that page succeeded, so callers loop until false.
      /// </summary>
      public async Task<bool> HasPagedResult()
      {
         GetAllPermissionsResponse currentResult = null;

         // The first call sends the request as given, headers included.
         if (null == AggregatedPageResponse)
         {
            currentResult = await _modelClient.GetAllPermissionsAsync(_getAllPermissionsRequest, CancellationToken.None).ConfigureAwait(false);
         }
         else if (AggregatedPageResponse.HasMoreItems && AggregatedPageResponse.IsSuccessStatusCode)
         {
            //obtaining request's clone via the clone() call ensures that the original object remains unmodified.
            var requestClone = _getAllPermissionsRequest.Clone();
            //remove the unwanted header. ETag mismatch occurs if the model's OE Layer is modified while paging.
            requestClone.Headers.Remove("If-None-Match");
            //the model version for AE snapshots as obtained with the prior response.
            requestClone.BaseModelVersionForAeSnapshots = _latestVersionForAeSnapshots;
            //the last OE element id as obtained with the prior response.
            requestClone.BaseOeElementId = _latestOeElementId;

            // Passes the ETag of the previous page so the service can compare the non-paged items
            // against what was already read.
            requestClone.Headers["NonPagedItemsETag"] = _lastETag;

            currentResult = await _modelClient.GetAllPermissionsAsync(requestClone, CancellationToken.None).ConfigureAwait(false);
         }
         else
         {
            // Stops once the last response reports no more items or failed; a failed page is never
            // retried here.
            return false;
         }

         // Runs before the status check so that a failed page still replaces
         // AggregatedPageResponse and the caller can read its status.
         AggregateCurrentResponse(currentResult);

         return currentResult?.IsSuccessStatusCode ?? false;
      }

      /// <summary>
      /// Null until the first call; after that it is the latest response object, overwritten with
      /// the data merged from all pages so far.
      /// </summary>
      public GetAllPermissionsResponse AggregatedPageResponse { get; private set; }

      #endregion
      #region Private Data Members

      private const string ETAG_HEADER_NAME = "ETag";

      private readonly IModelPermissionClient _modelClient;
      private readonly GetAllPermissionsRequest _getAllPermissionsRequest;

      /// <summary>
      /// -1 means no page has been read yet; the service uses -1 for "none" as well.
      /// </summary>
      private int _latestVersionForAeSnapshots = -1;
      private long _latestOeElementId = -1;
      private string _lastETag = string.Empty;
      private string _firstEtag = string.Empty;

      /// <summary>
      /// Keyed by id so an element or workset seen on several pages keeps only its latest entry.
      /// </summary>
      private readonly IDictionary<long, OwnedElement> _ownedElementsMap = new Dictionary<long, OwnedElement>();
      private readonly IDictionary<int, OwnedWorkset> _ownedWorksetsMap = new Dictionary<int, OwnedWorkset>();

      private IEnumerable<User> _latestUsers = Enumerable.Empty<User>();
      private IEnumerable<EditingRequest> _latestEditingRquests = Enumerable.Empty<EditingRequest>();
      private readonly List<DownloadableResourceInfo> _aeSnapshotsList = new List<DownloadableResourceInfo>();
      #endregion

      #region Constructor 

      public GetAllPermissionsHelper(IModelPermissionClient modelClient, GetAllPermissionsRequest request)
      {
         _modelClient = modelClient;
         _getAllPermissionsRequest = request;
      }
      #endregion

      #region Private Helper Methods
      /// <summary>
      /// Merges a page into the running state, then writes that state onto the response so one
      /// object carries the whole result.
      /// </summary>
      private void AggregateCurrentResponse(GetAllPermissionsResponse response)
      {
         var isFirstResponse = null == AggregatedPageResponse;

         if (response?.IsSuccessStatusCode == true)
         {
            //always set it, no matter what was last known result
            CurrentPageAESnapshotInfos = response.ActiveElementsSnapshotInfos;
            // Unlike the OE id, this value is taken even when it is -1.
            _latestVersionForAeSnapshots = response.LatestVersionForAeSnapshots;

            //keep the last known OE ID when the response carries none (-1)
            if (-1 != response.LatestOeElementId)
            {
               _latestOeElementId = response.LatestOeElementId;
            }

            var eTag = string.Empty;
            // Leaves eTag null when the header is absent, so a missing ETag counts as a change
            // against an earlier non-null ETag.
            response.Headers.TryGetValue(ETAG_HEADER_NAME, out eTag);

            if (isFirstResponse)
            {
               _firstEtag = eTag;
            }
            // Users and editing requests are not paged, so they are replaced only on the first
            // page or when the ETag shows they changed.
            bool updatesHappened = isFirstResponse || eTag != _lastETag;
            _lastETag = eTag;

            foreach (var ownedElement in response.Ownership.OwnedElements)
            {
               _ownedElementsMap[ownedElement.ElementId] = ownedElement;
            }

            foreach (var ownedWorkset in response.Ownership.OwnedWorksets)
            {
               _ownedWorksetsMap[ownedWorkset.WorksetId] = ownedWorkset;
            }

            //When updates happen, we are sure to take in those users
            if (updatesHappened)
            {
               _latestUsers = response.Users;
               _latestEditingRquests = response.EditingRequests;
            }

            _aeSnapshotsList.AddRange(response.ActiveElementsSnapshotInfos);
         }

         if (null != response)
         {
            AggregatedPageResponse = response;

            if (!isFirstResponse)
            {
               // Callers see the ETag of the first page, not of the last one, so it stays usable
               // for If-None-Match on a later full read.
               AggregatedPageResponse.Headers[ETAG_HEADER_NAME] = _firstEtag;
            }

            AggregatedPageResponse.LatestVersionForAeSnapshots = _latestVersionForAeSnapshots;
            AggregatedPageResponse.LatestOeElementId = _latestOeElementId;

            // Values views of the maps, so this object reflects entries merged by later pages as
            // well.
            AggregatedPageResponse.Ownership = new Ownership { OwnedElements = _ownedElementsMap.Values, OwnedWorksets = _ownedWorksetsMap.Values };

            AggregatedPageResponse.Users = _latestUsers;
            AggregatedPageResponse.EditingRequests = _latestEditingRquests;

            // The same list instance is shared, so a later page appends to the snapshot infos of
            // earlier aggregated responses too.
            AggregatedPageResponse.ActiveElementsSnapshotInfos = _aeSnapshotsList;
         }
      }
      #endregion
   }
}
