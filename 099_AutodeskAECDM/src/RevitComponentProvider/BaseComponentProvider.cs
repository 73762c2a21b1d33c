using System;
using System.ComponentModel.Composition;
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.Schema;
using Autodesk.AECDM.TraversalAPI;

namespace Autodesk.AECDM.RevitComponentProvider
{
    /// <summary>
    /// Base of the core providers that build their component from a schema: it holds the schema
    /// parser, the schema-to-value converter and the export metrics. The host's API version comes
    /// from the host-model proxy that the pipeline context exports.
    /// </summary>
    public abstract class BaseComponentProvider<TSource> : ComponentProviderBase<TSource>
    {
        protected ISchemaParser SchemaParser { get; }

        protected IExportMetrics ExportMetrics { get; }

        protected ISchema2IValueConverter Converter { get; } = new Schema2IValueConverter();

        [Import(AllowDefault = true)]
        protected IRevitProxy RevitProxy { get; set; }

        protected Version RevitAPIVersion => RevitProxy?.GetRevitAPIVersion();

        protected BaseComponentProvider(ISchemaParser schemaParser, IExportMetrics exportMetrics)
        {
            SchemaParser = schemaParser ?? throw new ArgumentNullException(nameof(schemaParser));
            ExportMetrics = exportMetrics;
        }
    }
}
