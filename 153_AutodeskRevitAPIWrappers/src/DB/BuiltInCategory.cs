namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     This is an adapter for <see cref="Autodesk.Revit.DB.BuiltInCategory" />
/// </summary>
public enum BuiltInCategory
{
    //
    // Summary:
    //     Generic model category.
    OST_GenericModel
}
