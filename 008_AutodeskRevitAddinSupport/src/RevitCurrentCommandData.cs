using Autodesk.Extensions;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// The current command data implementation
/// </summary>
public class RevitCurrentCommandData : IRevitCurrentCommandData
{
    /// <summary>
    /// Constructs the command data provider using the API handle
    /// </summary>
    /// <param name="commandData">The API handle</param>
    public RevitCurrentCommandData(IExternalCommandData commandData)
    {
        // The wrapper is stored as given, and Current is never null.
        Check.IsNotNull(commandData, nameof(commandData));
        Current = commandData;
    }

    /// <inheritdoc />
    public IExternalCommandData Current { get; }
}
