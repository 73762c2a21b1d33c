// Stand-in for the CAD host's data-model API: LightingSource, the light a rendering uses.
namespace Autodesk.Revit.DB
{
    public enum LightingSource
    {
        ExteriorSun,
        ExteriorSunAndArtificial,
        ExteriorArtificial,
        InteriorSun,
        InteriorSunAndArtificial,
        InteriorArtificial
    }
}
