/*
 * Lists the image, table and document formats that an export can produce.
 */
namespace Autodesk.MCP.Tools.Tools.Interoperability;

public enum FileFormat
{
    PNG,
    JPG,
    BMP,
    TIFF,
    CSV,
    PDF
}
