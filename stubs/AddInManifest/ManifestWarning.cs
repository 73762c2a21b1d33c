// Stand-in for the add-in manifest library: ManifestWarning, one problem found while reading a manifest.
namespace Autodesk.RevitAddIns;

public sealed class ManifestWarning
{
    public ManifestWarning(WarningType type, string message)
    {
        Type = type;
        Message = message;
    }

    public WarningType Type { get; }

    public string Message { get; }

    public override string ToString() => $"{Type}: {Message}";
}
