/*
 * Tracks which Revit elements the exported elements depend on, either per component type or as a
 * whole, and resolves them in rounds through the Revit proxy. Elements registered as primaries,
 * and every id sent in a round, go into _primaries. Later registrations for those ids are ignored,
 * so they are not queued again.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;

namespace Autodesk.AECDM;

public class DependencyCollector : IDependencyCollector
{
    private readonly IRevitProxy _revitProxy;

    /// <summary>
    /// Holds pending dependencies keyed by element id, with the component type ids needed from each
    /// element.
    /// </summary>
    private readonly Dictionary<long, ISet<string>> _dependencies = new();
        
    private readonly ISet<long> _primaries = new HashSet<long>();

    public DependencyCollector(IRevitProxy revitProxy)
    {
        _revitProxy = revitProxy ?? throw new ArgumentNullException(nameof(revitProxy));
    }

    public void RegisterComponentDependency(string componentTypeId, long elementId)
    {
        if (string.IsNullOrEmpty(componentTypeId))
        {
            throw new ArgumentException("Component type ID cannot be null or empty.", nameof(componentTypeId));
        }
            
        RegisterDependencyImpl(componentTypeId, elementId);
    }

    public void RegisterTotalDependency(long elementId)
    {
        RegisterDependencyImpl(null, elementId);
    }

    public void RegisterDependencyImpl(string? componentTypeId, long elementId)
    {
        if (_primaries.Contains(elementId))
        {
            return;
        }
            
        // Example for id 5: registering "A" then "B" gives {A,B}; a total registration clears it
        // to {}; a later "C" leaves it {}, since the total dependency already covers every
        // component.
        if (_dependencies.TryGetValue(elementId, out var cs))
        {
            if (componentTypeId == null)
            {
                cs.Clear();
            }
            
            if (!cs.Any()) // empty set means total dependency
            {
                return;
            }
                
            cs.Add(componentTypeId);
            return;
        }
        
        if (componentTypeId == null)
        {
            _dependencies.Add(elementId, new HashSet<string>());
            return;
        }

        _dependencies.Add(elementId, new HashSet<string> { componentTypeId });
    }

    public void RegisterPrimaries(IEnumerable<IElementProxy> primaries)
    {
        if (primaries == null)
        {
            throw new ArgumentNullException(nameof(primaries));
        }
            
        foreach (var element in primaries)
        {
            RegisterPrimary(element);
        }
    }
    
    public void RegisterPrimary(IElementProxy element)
    {
        if (element == null)
        {
            throw new ArgumentNullException(nameof(element));
        }

        var elementId = element.GetId();
        // Promoting an element to primary drops any pending dependency on the same element.
        _dependencies.Remove(elementId);
        _primaries.Add(elementId);
    }

    public IEnumerable<IElementProxy> GetDependentElements()
    {
        if (_dependencies.Count == 0)
        {
            return Enumerable.Empty<IElementProxy>();
        }
        
        // Only ids still pending are sent. Afterwards they join _primaries and the queue is
        // emptied, so the next call resolves only what was registered since.
        var result = _revitProxy.GetClosureElements(_dependencies).ToList();
                
        _primaries.UnionWith(_dependencies.Keys);

        _dependencies.Clear();
        return result;
    }

    public bool IsRegistered(IElementProxy elementProxy) => 
        _primaries.Contains(elementProxy.GetId()) || _dependencies.ContainsKey(elementProxy.GetId());
}
