/*
 * Plain field holder naming a feature type, representation name and representation type id.
 */
namespace Autodesk.Revit.FCC.ContextualData;

public class SupportedOperations
{
	public string FeatureType;
	public string RepresentationName;
	public string RepresentationTypeid;
}
