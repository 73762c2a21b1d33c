/*
 * Base configuration provider that opens a non-blank file path through the IFile abstraction and
 * hands the stream to the derived Load(Stream). The stream is closed when that call returns.
 */
using System.Diagnostics.CodeAnalysis;
using System.IO;

using Autodesk.Extensions;
using Autodesk.Revit.Addin.Support.Mocking;

using Microsoft.Extensions.Configuration;

namespace Autodesk.Revit.Addin.Support;

public abstract class SimplisticFileConfigurationProvider : ConfigurationProvider
{
    private readonly string _filePath;
    private readonly IFile _fileSupport;

    protected SimplisticFileConfigurationProvider(string filePath, IFile fileSupport)
    {
        Check.IsNotNullOrWhitespace(filePath);
        Check.IsNotNull(fileSupport);

        _filePath = filePath;
        _fileSupport = fileSupport;
    }

    /// <summary>
    /// Invoked by the configuration system; the stream is disposed after the derived Load finishes,
    /// so implementations must finish reading before returning.
    /// </summary>
    public override void Load()
    {
        using (var stream = _fileSupport.OpenForReadSync(_filePath))
        {
            Load(stream);
        }
    }

    /// <summary>
    /// Derived classes fill Data from the stream and must not keep it, since it is closed
    /// afterwards.
    /// </summary>
    public abstract void Load(Stream stream);
}
