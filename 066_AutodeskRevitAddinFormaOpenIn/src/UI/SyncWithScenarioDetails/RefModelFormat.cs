/*
 * Lists the reference model formats GLB, RVT and Parcel, plus the Ignore and Unknown values.
 */
namespace Autodesk.Revit.Addin.FormaOpenIn.UI.SyncWithScenarioDetails;

enum RefModelFormat
{
    GLB,
    RVT,
    Parcel,
    Ignore,
    Unknown
}
