/*
 * Declares whether representation content is bytes or text, and scenario data kinds as single-bit
 * flags that combine, with None meaning no kind.
 */
namespace Autodesk.Revit.FCC.FormaConnected;

public enum RepresentationContentType
{
    eBytes,
    eString
};

[Flags]
public enum SupportedDataType
{
    None = 0,
    Terrain = 1,
    Buildings = 1 << 1,
    Parcels = 1 << 2,
    Roads = 1 << 3,
    Vegetation = 1 << 4,
    BuildingLevels = 1 << 5,
    FormaData = 1 << 6,
    DesignLink = 1 << 7,
    Mesh = 1 << 8,
    Proposal = 1 << 9,
}
