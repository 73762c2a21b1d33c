/*
 * Reads AECDM elements and document information concurrently, then converts them with
 * RevitConverter into extended properties data for a link load. Load blocks on LoadAsync and fills
 * the load content only when an AECDMReadResult comes back. Both clients share one cancellation
 * source, so a failed document read can stop the element read. The region passed to the converter
 * comes from the stored location data, not from either response.
 */
using System;
using System.Data.Common;
using System.Threading;
using System.Threading.Tasks;

using Autodesk.AecRepository.Elements.Generated.Client;
using Autodesk.AecRepository.Elements.Generated.Entities;
using Autodesk.Revit.DB.ExternalData;
using Autodesk.ExtendedProperties.Conversion;

namespace Autodesk.ExtendedProperties.Server
{
    internal class AECDMReader
    {
        private LocationData bl;

        public AECDMReader(LocationData m_locationData)
        {
            bl = m_locationData;
        }

        internal void Load(ExtendedPropertiesLinkLoadContent loadResults)
        {
            // Task.Run puts the async work on the thread pool, so blocking on Result does not wait
            // on the caller's context; failures surface as an AggregateException.
            AECDMReadResultBase base_result = Task.Run(
                () =>
                {
                    return LoadAsync();
                }).Result;

            // Any other result type falls through, leaving loadResults unchanged.
            AECDMReadResult? result = base_result as AECDMReadResult;
            if (result != null)
            {
                loadResults.SetExtendedPropertiesLinkData(result.ExtendedPropertiesData);
                loadResults.Version = String.Empty;    // Explicitly claim that we don't version the contents
                loadResults.LoadStatus = Autodesk.Revit.DB.ExternalResourceLoadStatus.Success;              // Explicitly claim success
            }
        }
        internal async Task<AECDMReadResultBase> LoadAsync()
        {
            using CancellationTokenSource tokenSource = new CancellationTokenSource();

            // Create a AECDM client that reads elements
            AECROElementReaderClient client = new AECROElementReaderClient(bl, tokenSource);

            // Create an AECDM client that reads document information, and start it's task asynchronously
            DMClient dmClient = new DMClient(bl, tokenSource);

            // Both requests start before either is awaited, so they run in parallel.
            Task<IElementCollection> elementsTask = client.GetElementsAsync();
            Task<Autodesk.ExtendedProperties.Docs.DocumentsResult> docTask = dmClient.GetDocumentAsync();

            // Wait for both client's to finish reading
            Autodesk.ExtendedProperties.Docs.DocumentsResult docResult;
            try
            {
                docResult = await docTask;
            }
            catch
            {
                tokenSource.Cancel();
                // The element task's own exception is swallowed so the document failure is the one
                // rethrown.
                try { await elementsTask; } catch { }
                throw;
            }
            string rawDocName = docResult.Name;

            string targetRegion = bl.Region;
            // If the document request throws, the element task is cancelled and awaited above
            // before the exception propagates.
            IElementCollection elementCollection = await elementsTask;

            return RevitConverter.MakeResult(rawDocName, targetRegion, elementCollection);
        }
    }

    /// <summary>
    /// Load picks success by type test; the failure subtype carries no data.
    /// </summary>
    internal abstract class AECDMReadResultBase
    {

    }

    internal sealed class AECDMReadFailureResult : AECDMReadResultBase
    {

    }

    internal sealed class AECDMReadResult : AECDMReadResultBase
    {
        internal readonly ExtendedPropertiesLinkData ExtendedPropertiesData;

        internal AECDMReadResult(ExtendedPropertiesLinkData data)
        {
            ExtendedPropertiesData = data;
        }
    }
}
