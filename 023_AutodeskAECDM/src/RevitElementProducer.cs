/*
 * Turns Revit element proxies into AECDM element entities, naming each by the identity provider's
 * id for its element id. It uses the dependency collector to decide which elements to traverse.
 */
using System;
using System.Collections.Generic;
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using Microsoft.Extensions.Logging;

namespace Autodesk.AECDM;

public class RevitElementProducer : TraverseProducerBase<IElementProxy, IEntity>
{
    private IIdentityProvider IdentityProvider { get; }

    public RevitElementProducer(ILogger logger, RevitContext context, IComponentProviderFilter componentProviderFilter,
        IEntityProviderFilter entityProviderFilter) : base(
        logger, context.ExportMetrics, componentProviderFilter, entityProviderFilter, context.DependencyCollector)
    {
        IdentityProvider = context.IdentityProvider ?? throw new ArgumentNullException("context.IdentityProvider");
    }

    protected override bool IsSourceAllowed(IElementProxy source)
    {
        // An element is taken if it has a valid category or is already queued as a dependency or
        // primary. Taking it registers it as a primary, which drops its pending dependency.
        if (source.HasValidCategoryId() || this.DependencyCollector?.IsRegistered(source) == true)
        {
            // The collector may be null, in which case no primary is registered.
            this.DependencyCollector?.RegisterPrimary(source);
            return true;
        }

        return false;
    }

    public override IEntity CreateEntity(IElementProxy source, IDictionary<string, ComplexSingleBase> components)
    {
        var elementId = source.GetId();
        // Example: element 42 gets the Revit id "42" alongside whatever AECDM id the provider maps
        // 42 to.
        var aecdmElementId = IdentityProvider.GetElementId(source.GetId());
        return new RevitAECDMElement(components, aecdmElementId, elementId.ToString());
    }
}
