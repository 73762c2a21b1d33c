/*
 * Keeps UI applications on a stack, and Current returns the top entry, or null while nothing has
 * been pushed. RevitApplication.CreateCommandAvailability hands a push of a wrapped UIApplication
 * to the scoped object it builds.
 */
using Autodesk.Extensions.Context;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// The default UI Application context
/// </summary>
internal class RevitUIApplicationContext : IRevitUIApplicationContext
{
    /// <inheritdoc />
    public IRevitCurrentUIApplication? Current
    {
        get
        {
            return _currentApplicationStack.TryGetTopContextualItem(out var current) ? current : null;
        }
    }

    /// <inheritdoc />
    public IDisposable PushCurrentApplication(IRevitCurrentUIApplication input)
    {
        return _currentApplicationStack.Push(input);
    }

    private readonly AsyncCallContextStack<IRevitCurrentUIApplication> _currentApplicationStack = new();
}
