/*
 * Collects the components and subordinate entities produced for a fixed batch of sources, then
 * turns each source into one entity through a factory. Component providers call GetBatchSourceFor
 * to get the sources they apply to and AddComponent to record their results. AssembleEntities runs
 * afterwards and emits the entities in source order.
 */
using Autodesk.AECDM.ComponentProvider.Abstractions;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.TraversalAPI.Abstractions;
using System;
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AECDM;

/// <summary>
/// Assembles entities by source element
/// </summary>
/// <typeparam name="TSource">source element type</typeparam>
public class EntityBatchBuilder<TSource> : IEntityBatchBuilder<TSource>
{
    private readonly IReadOnlyList<TSource> _sources;

    /// <summary>
    /// Lookups use the default equality of TSource, so equal sources share one component set.
    /// </summary>
    private readonly Dictionary<TSource, Dictionary<string, ComplexSingleBase>> _componentsBySource = new();
    
    private readonly List<IEntity> _subordinates = new();

    public EntityBatchBuilder(IEnumerable<TSource> sources)
    {
        if (sources == null)
        {
            throw new ArgumentNullException(nameof(sources));
        }

        // Materialised once so that every pass sees the same sources in the same order.
        _sources = sources as IReadOnlyList<TSource> ?? sources.ToList();
    }

    public IEnumerable<TSource> GetBatchSourceFor(IComponentProvider<TSource> componentProvider)
    {
        foreach (var source in _sources)
        {
            // Only element proxies are filtered by component type; other kinds of source are
            // offered to every provider. The filtering runs lazily as the caller enumerates.
            if (source is IElementProxy proxy)
            {
                if (proxy.AllowsComponentType(componentProvider.GetTypeId()))
                {
                    yield return source;
                }
            }
            else
            {
                yield return source;
            }
        }
    }

    public void AddComponent(TSource sourceElement, ComplexSingleBase component)
    {
        if (component == null)
        {
            return;
        }

        if (!_componentsBySource.TryGetValue(sourceElement, out var componentsForSource))
        {
            componentsForSource = new Dictionary<string, ComplexSingleBase>();
            _componentsBySource[sourceElement] = componentsForSource;
        }

        string key = component.GetTypeid();
        // Keeps one component per type id per source; a second component with the same type id
        // replaces the first.
        componentsForSource[key] = component;
    }

    public void AddEntity(TSource sourceElement, IEntity subordinate)
    {
        if (subordinate == null)
        {
            return;
        }

        // The source is not recorded; subordinates form one flat list.
        _subordinates.Add(subordinate);
    }

    public IReadOnlyList<IEntity> AssembleEntities(IEntityFactory<TSource> factory)
    {
        if (factory == null)
        {
            throw new ArgumentNullException(nameof(factory));
        }

        var entities = new List<IEntity>(_sources.Count);

        foreach (var source in _sources)
        {
            // get the components for this source element, which could be empty if no component providers contributed components for this element
            var componentsForSource = _componentsBySource.TryGetValue(source, out var components) && components != null
                ? components
                : new Dictionary<string, ComplexSingleBase>();

            // A source listed twice yields two entities that share one components dictionary.
            entities.Add(factory.CreateEntity(source, componentsForSource));
        }

        return entities;
    }

    public IReadOnlyList<IEntity> GetSubordinates() => _subordinates.AsReadOnly();

    public IReadOnlyList<TSource> GetSources() => _sources;
}
