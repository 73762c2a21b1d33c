/*
 * Holds the services one export run shares and publishes them as MEF exports. Composed parts can
 * import them by type, or import LineageUrn by its contract name. The two-argument constructor
 * sets only the schema parser and the logger and leaves every other export null. The full
 * constructor also fills the other exports from the Revit context.
 */
using System;
using System.ComponentModel.Composition;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.Schema;
using Autodesk.AECDM.Schema.SchemaRepository;
using Microsoft.Extensions.Logging;

namespace Autodesk.AECDM;

public class PipelineContext
{
    [Export]
    public IIdentityProvider IdentityProvider { get; }

    [Export("LineageUrn", typeof(string))]
    public string LineageUrn { get; }

    [Export]
    public IParameterUtilProxy ParameterUtil { get; }

    [Export]
    private ISchemaParser _schemaParser { get; }

    [Export]
    public Microsoft.Extensions.Logging.ILogger Logger { get; }

    [Export]
    public IExportMetrics ExportMetrics { get; }

    [Export]
    public BinaryDataStore BinaryStore { get; }

    [Export]
    public IDependencyCollector DependencyCollector { get; }

    [Export]
    public IRevitProxy RevitProxy { get; }

    public PipelineContext(ISchemaRepository repo, Microsoft.Extensions.Logging.ILogger logger)
    {
        _schemaParser = new SchemaParser(repo);
        Logger = logger ?? throw new ArgumentNullException(nameof(logger));
    }

    public PipelineContext(RevitContext context, ISchemaRepository repo, IParameterUtilProxy parameterUtil,
        Microsoft.Extensions.Logging.ILogger logger)
        : this(repo, logger)
    {
        if (context == null)
        {
            throw new ArgumentNullException(nameof(context));
        }

        LineageUrn = context.LineageUrn ?? throw new ArgumentNullException("context.LineageUrn");

        IdentityProvider = context.IdentityProvider ?? throw new ArgumentNullException("context.IdentityProvider");

        RevitProxy = context.RevitProxy ?? throw new ArgumentNullException("context.RevitProxy");

        DependencyCollector = context.DependencyCollector ?? throw new ArgumentNullException("context.DependencyCollector");

        // Unlike the values around it, ExportMetrics may be null.
        ExportMetrics = context.ExportMetrics;

        ParameterUtil = parameterUtil ?? throw new ArgumentNullException(nameof(parameterUtil));

        // ParameterUtil must be assigned first; this adds its custom parameter schemas to the
        // repository the schema parser was built from.
        repo.AddCustomParamSchemas(ParameterUtil.CustomParameterSchemas);

        // Each full context gets a store of its own.
        BinaryStore = new BinaryDataStore();
    }
}
