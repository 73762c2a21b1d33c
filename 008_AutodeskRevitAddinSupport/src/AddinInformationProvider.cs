using System.IO;
using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support.Mocking;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// Reads the add-in's folder and versions from the add-in assembly's file.
/// </summary>
public class AddinInformationProvider : IAddinInformationProvider
{
    public AddinInformationProvider(string assemblyLocation, IFileVersionInfoFactory fileVersionInfoFactory)
    {
        Check.IsNotNullOrWhitespace(assemblyLocation);
        Check.IsNotNull(fileVersionInfoFactory);
        AddinFolder = Path.GetDirectoryName(assemblyLocation);
        IFileVersionInfo versionInfo = fileVersionInfoFactory.GetVersionInfo(assemblyLocation);
        FileVersion = $"{versionInfo.FileMajorPart}.{versionInfo.FileMinorPart}.{versionInfo.FileBuildPart}";
        // Taken as the file stores it, with no reformatting, unlike FileVersion.
        InformationVersion = versionInfo.ProductVersion;
    }

    /// <inheritdoc />
    public string AddinFolder { get; }

    /// <inheritdoc />
    public string FileVersion { get; }

    /// <inheritdoc />
    public string InformationVersion { get; }
}
