namespace Autodesk.Revit.API.Wrappers.DB;

/// <summary>
///     Indicates the display style mode in which the view appears.
///     <para>
///         This is an adapter for <see cref="Autodesk.Revit.DB.DisplayStyle" />
///     </para>
/// </summary>
public enum DisplayStyle
{
    //
    // Summary:
    //     Undefined display style mode (wires by default).
    Undefined = 0,
    //
    // Summary:
    //     Only displays the wire-frame mode.
    Wireframe = 1,
    //
    // Summary:
    //     Displays the hidden line mode.
    HLR = 2,
    //
    // Summary:
    //     Displays the shading mode.
    Shading = 3,
    //
    // Summary:
    //     Displays the shading with edges mode.
    ShadingWithEdges = 4,
    //
    // Summary:
    //     Displays the Shaded Lighting mode.
    Rendering = 5,
    //
    // Summary:
    //     Displays the Shaded Lighting And Mesh mode.
    Realistic = 6,
    //
    // Summary:
    //     Displays the Shaded Lighting And Texture mode.
    FlatColors = 7,
    //
    // Summary:
    //     Displays the Shaded Lighting And Material mode.
    RealisticWithEdges = 8,
    //
    // Summary:
    //     Displays the Raytrace And Material mode.
    Raytrace = 9
}
