using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Autodesk.AecRepository.Elements.Generated.Entities;
using Autodesk.AecRepository.Elements.Generated.Client.Internal;

using RegenerationClient = Autodesk.AecRepository.Elements.Generated.Client.Internal.RepositoryAPIsClient;

namespace Autodesk.ExtendedProperties.Server
{
    /// <summary>
    /// Fetches a list of dataset urns that reference this document
    /// </summary>
    public class ReferencedDocumentLocation
    {
        /// <summary>
        /// These are set only through the required init accessors, so they are validated once and
        /// never change.
        /// </summary>
        private readonly string m_documentURN;
        private readonly string m_projectId;
        private readonly string m_region;

        /// <summary>
        /// Urn for this document (the target that is being referenced by the Extended Properties Dataset).
        /// </summary>
        public required string DocumentURN
        {
            get => m_documentURN;
            init
            {
                ArgumentException.ThrowIfNullOrWhiteSpace(value);
                m_documentURN = value;
            }
        }

        /// <summary>
        /// The ProjectID of the Project the URN is in.
        /// </summary>
        public required string ProjectId { get => m_projectId; init { m_projectId = Guid.Parse(value).ToString(); } }

        /// <summary>
        /// The Region the URN is in.
        /// </summary>
        public required string Region
        {
            get => m_region;
            init
            {
                ArgumentException.ThrowIfNullOrWhiteSpace(value);
                m_region = value;
            }
        }
    }

    /// <summary>
    /// Warapper around AECRO errors when attempting to find referenced datasets
    /// </summary>
    public class CouldNotFindDatasetsException : Exception
    {
        private string m_message;

        internal CouldNotFindDatasetsException(string message)
        {
            m_message = message;
        }

        public override string Message
        {
            get
            {
                // The wrapped service message is appended to the default exception text rather
                // than replacing it.
                return base.Message + " " + m_message;
            }
        }
    }

    /// <summary>
    /// Defines the GetAssociatedItemsAsync that retrives a list af dataset urns that reference the address provided.
    /// </summary>
    public static class AECROAssociatedDatasets
    {
        /// <summary>
        /// Asynchronous method that fetches a lists of dataset urns that reference the provided address.
        /// </summary>
        /// <param name="location">The address to the document.</param>
        /// <returns>A list of uris to datasets that reference the target location provided.</returns>
        public static async Task<List<Uri>> GetAssociatedItemsAsync(ReferencedDocumentLocation location)
        {
            List<Uri> datasetUrns = new List<Uri>();

            // Start iteration, and continue until there are no more pages
            try
            {
                // The first page is requested before the loop; each later page is requested as
                // soon as its cursor is known.
                Task<GetReferencingItemsResponse> task = SendRequestAsync(location);
                do
                {
                    GetReferencingItemsResponse resp = await task;
                    string? cursorForNextPage = resp.Pagination?.NextPost?.Body?.CursorState;
                    // The next request is started before this page's items are processed, so
                    // network time overlaps the loop; a blank cursor ends paging.
                    task = string.IsNullOrWhiteSpace(cursorForNextPage) ? null : SendRequestAsync(location, cursorForNextPage);

                    foreach (ReferencingItem item in resp.Results)
                    {
                        Uri? itemId = item.ItemId;

                        // Items without an id are skipped instead of failing the whole listing.
                        if (itemId is null) continue;

                        datasetUrns.Add(itemId);
                    }
                } while (task != null);
            }
            catch (Exception e) when (e is AecRepositoryException || e is ExecutionTerminatedException)
            {
                throw new CouldNotFindDatasetsException(e.Message);
            }

            return datasetUrns;
        }

        private static Task<GetReferencingItemsResponse> SendRequestAsync(ReferencedDocumentLocation location)
        {
            return SendRequestAsync(location: location, cursor: null);
        }

        private static async Task<GetReferencingItemsResponse> SendRequestAsync(ReferencedDocumentLocation location, string? cursor)
        {
            // The whole request, including building the client, runs inside the resilience policy,
            // so each retry builds a fresh client and request.
            GetReferencingItemsResponse result = await Resilience.ExecuteAsync(async (token) =>
            {
                RegenerationClient client = new RegenerationClient(HTTPClient.ForAECRO());
                GetReferencingItemsRequest request = new GetReferencingItemsRequest();

                request.Scope = GetReferencingItemsRequestScope.IncludeLinkedAndExternal;
                // Limits the results to items of the AECDM properties media type.
                request.MediaType = new List<string> { "application/vnd.autodesk.aec.properties+aecdm" };

                // The first page is sent with no cursor.
                if (cursor != null)
                {
                    request.CursorState = cursor;
                }

                var resp = await client.GetReferencingItemsAsync(
                    body: request,
                    projectId: location.ProjectId,
                    documentUrn: location.DocumentURN,
                    region: location.Region,
                    cancellationToken: token
                );

                return resp;
            });

            return result;
        }
    }
}
