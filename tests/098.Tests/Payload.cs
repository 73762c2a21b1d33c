/*
 * Opens a JSON model from the data folder and applies the caller's optional edit. It wraps the
 * document in a proxy and a Revit context with a stable identity provider on a fixed lineage. The
 * pipeline is built to produce only the listed component types and no entity providers. Every
 * exported element is traversed, composed to JSON, and kept when the composer returns something.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using Autodesk.AECDM;
using Autodesk.AECDM.DataConverter;
using Autodesk.AECDM.DataConverter.Composer;
using Autodesk.AECDM.Revit.RevitAPIProxy;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.Schema.SchemaRepository;
using Autodesk.Revit.ApplicationServices;
using Microsoft.Extensions.Logging.Abstractions;
using Newtonsoft.Json.Linq;

namespace Autodesk.AECDM.Tests;

// Converts a JSON model opened by the host stand-in through 019's pipeline, set up as the transmitter (117) sets it up.
internal static class Payload
{
    /// <summary>
    /// A fixed lineage keeps the generated identities the same from run to run, so payloads can be
    /// compared.
    /// </summary>
    public const string Lineage = "urn:adsk.wipprod:dm.lineage:Site01";

    public static List<JObject> Convert(string modelFile, System.Action<Autodesk.Revit.DB.Document> addGeometry, params string[] componentTypeIds)
    {
        var document = new Application().OpenDocumentFile(Path.Combine(System.AppContext.BaseDirectory, "data", modelFile));
        // Runs before the proxy is built, so geometry added here is part of the export.
        addGeometry?.Invoke(document);
        var revitProxy = new RevitProxy(document);
        var identityProvider = new StableIdentityProvider(Lineage);
        var context = new RevitContext(Lineage, "user", identityProvider, new RevitExportMetrics(NullLogger<RevitExportMetrics>.Instance),
            new DependencyCollector(revitProxy), revitProxy);
        // The pipeline is disposed when the method returns; ToList runs the lazy Select first,
        // while the pipeline is still alive.
        using var pipeline = new AECDataConverterPipelineBuilder(NullLogger<AECDataConverterPipelineBuilder>.Instance)
            .RunInRevitContextMode(new RevitSchemaRepo(), context, new ParameterUtilProxy(document, new HashSet<RevitCustomParameterSchema>()))
            .WithRevitElementProducersAndComposers(ComponentFilter.CreateAllowList(componentTypeIds.ToList()), EntityProviderFilter.CreateAllowList(new List<string>()))
            .Build();
        var composer = pipeline.GetComposer<JsonElementComposer>();
        return pipeline.GetProducer<RevitElementProducer>().Traverse(revitProxy.GetExportedElements(false)).Select(composer.Compose).Where(json => json != null).ToList();
    }
}
