/*
 * Reads cloud identifiers from a Revit document and normalizes them: hub and project ids lose a
 * leading "b.", empty values become null, and a missing region becomes "US". The project id,
 * document URN and region are combined into a ReferencedDocumentLocation, which is used to fetch
 * the lineage URNs of the datasets linked to the document. That fetch blocks until the
 * asynchronous service call completes, and it returns null when identifiers are missing or no
 * datasets are found.
 */
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

using Autodesk.ExtendedProperties.Server;

namespace Autodesk.ExtendedPropertiesUI
{
    public static class Utils
    {
        public static string GetHubGuid(Autodesk.Revit.DB.Document document)
        {
            string hubId = document.GetHubId();
            if (string.IsNullOrEmpty(hubId))
            {
                return null;
            }

            // For example, "b.abc" becomes "abc", and an id without the prefix is returned
            // unchanged.
            if (hubId.StartsWith("b."))
            {
                return hubId.Substring(2);
            }

            return hubId;
        }

        public static string GetProjectGuid(Autodesk.Revit.DB.Document document)
        {
            string projectId = document.GetProjectId();
            if (string.IsNullOrEmpty(projectId))
            {
                return null;
            }

            if (projectId.StartsWith("b."))
            {
                return projectId.Substring(2);
            }

            return projectId;
        }

        public static string GetRegion(Autodesk.Revit.DB.Document document)
        {
            // A document with no cloud model path yields a null region here, so the "US" default
            // is used.
            string region  = document.GetCloudModelPath()?.Region;
            if(string.IsNullOrEmpty(region))
            {
                return "US";
            }

            return region;
        }

        public static string GetDocumentUrn(Autodesk.Revit.DB.Document document)
        {
            string docUrn = document.GetCloudModelUrn();
            // Empty URNs are turned into null so callers need only one kind of check.
            if (string.IsNullOrEmpty(docUrn))
            {
                return null;
            }

            return docUrn;
        }

        static private ReferencedDocumentLocation GetReferencedDocumentLocation(Autodesk.Revit.DB.Document document)
        {
            string projectGuid = GetProjectGuid(document);
            string docUrn = GetDocumentUrn(document);
            string region = GetRegion(document);

            // Region is not checked because GetRegion never returns an empty value.
            if (string.IsNullOrEmpty(projectGuid) ||
                string.IsNullOrEmpty(docUrn))
            {
                return null;
            }


            return new ReferencedDocumentLocation()
            {
                DocumentURN = docUrn,
                ProjectId = projectGuid,
                Region = region
            };
        }

        static public List<Uri> GetDataSetLineageUrns(Autodesk.Revit.DB.Document document)
        {
            ReferencedDocumentLocation referenceDocumentLocation = GetReferencedDocumentLocation(document);
            if (referenceDocumentLocation == null)
            {
                return null;
            }

            try
            {
                // Task.Run starts the async call on the thread pool and GetAwaiter().GetResult()
                // blocks this caller; unlike Result, it rethrows the original exception rather
                // than an AggregateException, so the catch below can match it.
                var task = Task.Run(() => AECROAssociatedDatasets.GetAssociatedItemsAsync(referenceDocumentLocation));
                return task.GetAwaiter().GetResult();
            }
            catch (CouldNotFindDatasetsException e)
            {
                // Only this exception type is logged to the journal and turned into null; any
                // other exception reaches the caller.
                UIFrameworkServices.JournalService.reportError(e.ToString());
                return null;
            }

        }
    }
}
