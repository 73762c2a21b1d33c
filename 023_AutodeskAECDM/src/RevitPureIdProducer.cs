/*
 * Turns the bare ids of deleted Revit elements into deleted-element entities; it runs without
 * filters or a dependency collector.
 */
using System;
using System.Collections.Generic;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Microsoft.Extensions.Logging;

namespace Autodesk.AECDM;

public class RevitPureIdProducer : TraverseProducerBase<long, RevitAECDMDeletedElement>
{
    private IIdentityProvider IdentityProvider { get; }

    public RevitPureIdProducer(ILogger logger, IExportMetrics exportMetrics, IIdentityProvider identityProvider) :
        base(logger, exportMetrics, null, null, null)
    {
        IdentityProvider = identityProvider ?? throw new ArgumentNullException(nameof(identityProvider));
    }

    /// <summary>
    /// Components are ignored; the entity carries only the mapped AECDM id and the id as text.
    /// </summary>
    public override IEntity CreateEntity(long source, IDictionary<string, ComplexSingleBase> _)
    {
        var aecdmElementId = IdentityProvider.GetElementId(source);
        return new RevitAECDMDeletedElement(aecdmElementId, source.ToString());
    }
}
