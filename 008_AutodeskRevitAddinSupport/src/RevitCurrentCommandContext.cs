/*
 * Keeps command data on a stack, and Current reports the top entry, or null while the stack is
 * empty. RevitApplication.CreateCommand hands a push of wrapped command data to the scoped object
 * it builds for each command.
 */
using Autodesk.Extensions.Context;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// The current command context implementation.
/// </summary>
internal class RevitCurrentCommandContext : IRevitCurrentCommandContext
{
    /// <inheritdoc />
    public IRevitCurrentCommandData? Current
    {
        get
        {
            return _currentCommandDataStack.TryGetTopContextualItem(out var current) ? current : null;
        }
    }

    /// <inheritdoc />
    public IDisposable PushCurrentCommandData(IRevitCurrentCommandData input)
    {
        return _currentCommandDataStack.Push(input);
    }

    private readonly AsyncCallContextStack<IRevitCurrentCommandData> _currentCommandDataStack = new();
}
