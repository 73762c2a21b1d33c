/*
 * Uploads bytes to an OssObject with an optional file name and MIME type; the upload can be
 * cancelled.
 */
using System.Threading;
using System.Threading.Tasks;

namespace Autodesk.Revit.Issues.Management.Forge;

public interface IOssUploader
{
    Task UploadObject(OssObject ossObject, byte[] data, string? fileName, string? mimeType, CancellationToken token);
}
