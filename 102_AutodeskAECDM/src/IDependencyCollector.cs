using System.Collections.Generic;
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;

namespace Autodesk.AECDM;

/// <summary>
/// Provides methods to collect dependencies for a delta stream.
/// </summary>
public interface IDependencyCollector
{
	/// <summary>
	/// Registers the component dependency.
	/// </summary>
	/// <param name="componentTypeId">The component type identifier.</param>
	/// <param name="elementId">The element identifier.</param>
	void RegisterComponentDependency(string componentTypeId, long elementId);

	/// <summary>
	/// Registers the total dependency.
	/// </summary>
	/// <param name="elementId">The element identifier.</param>
	void RegisterTotalDependency(long elementId);

	/// <summary>
	/// Registers several primary elements in one call, as the counterpart of RegisterPrimary.
	/// </summary>
	void RegisterPrimaries(IEnumerable<IElementProxy> primaries);

	void RegisterPrimary(IElementProxy primary);

	/// <summary>
	/// Returns the elements collected through the registrations above.
	/// </summary>
	IEnumerable<IElementProxy> GetDependentElements();

	/// <summary>
	/// Determines whether the specified element proxy is registered.
	/// </summary>
	/// <param name="elementProxy">The element proxy.</param>
	bool IsRegistered(IElementProxy elementProxy);
}
