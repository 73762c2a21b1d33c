/*
 * Keeps UI controlled applications on a stack, and Current returns the top entry, or null when the
 * stack is empty. RevitApplication pushes its startup adapter within using blocks around adapter
 * construction with OnStartup, and around OnShutdown.
 */
using Autodesk.Extensions.Context;
using Autodesk.Revit.APIUI.Wrappers;

namespace Autodesk.Revit.Addin.Support;

/// <summary>
/// The default UI controlled application context
/// </summary>
internal class RevitUIControlledApplicationContext : IRevitUIControlledApplicationContext
{
    /// <inheritdoc />
    public IRevitCurrentUIControlledApplication? Current
    {
        get
        {
            return _currentApplicationStack.TryGetTopContextualItem(out var current) ? current : null;
        }
    }

    /// <inheritdoc />
    public IDisposable PushCurrentApplication(IRevitCurrentUIControlledApplication input)
    {
        return _currentApplicationStack.Push(input);
    }

    private readonly AsyncCallContextStack<IRevitCurrentUIControlledApplication> _currentApplicationStack = new();
}
