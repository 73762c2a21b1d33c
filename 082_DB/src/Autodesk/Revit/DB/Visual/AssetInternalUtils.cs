namespace Autodesk.Revit.DB.Visual;

/// <summary>
/// Internal helper methods used by Revit.
/// </summary>
public class AssetInternalUtils
{
}
