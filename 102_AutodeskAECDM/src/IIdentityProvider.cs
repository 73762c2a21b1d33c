using System.Collections.Generic;

namespace Autodesk.AECDM;

/// <summary>
/// Provides methods for generating element identifiers.
/// </summary>
public interface IIdentityProvider
{
	/// <summary>
	/// Returns the group identifier shared by the exported elements.
	/// </summary>
	string GetElementGroupId();
	/// <summary>
	/// Gets the element identifier for a Revit element.
	/// </summary>
	/// <param name="revitElementId">The Revit element identifier.</param>
	/// <returns>an identifier for the element</returns>
	string GetElementId(long revitElementId);

	/// <summary>
	/// Gets the element identifier for a custom identifier of an element.
	/// </summary>
	/// <param name="parentElementId">The parent element identifier.</param>
	/// <param name="providerNamespace">The provider namespace for the custom identifier.</param>
	/// <param name="customIdentifier">A custom identifier.</param>
	/// <returns>an identifier for the element</returns>	
	string GetElementId(long parentElementId, string providerNamespace, string customIdentifier);

	/// <summary>
	/// Returns a mapping from one identifier form to another as string pairs. Callers should not
	/// assume which side is the key beyond what the implementation documents.
	/// </summary>
	Dictionary<string, string> GetElementIdMapping();
}
