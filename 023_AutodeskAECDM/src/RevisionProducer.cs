/*
 * Traversal producer that turns revision data into revision entities; it runs with no entity
 * filter and no dependency collector.
 */
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.Revit.Abstractions;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Microsoft.Extensions.Logging;
using System.Collections.Generic;

namespace Autodesk.AECDM;

public class RevisionProducer : TraverseProducerBase<IRevisionData, AECDMRevisionEntity>
{
    public RevisionProducer(
        ILogger logger,
        IExportMetrics exportMetrics,
        IComponentProviderFilter componentFilter) : base(logger, exportMetrics, componentFilter, null, null)
    {
    }

    public override IEntity CreateEntity(IRevisionData source, IDictionary<string, ComplexSingleBase> components)
    {
        // The revision data is not read; only the collected components go into the entity.
        return new AECDMRevisionEntity(components);
    }
}
