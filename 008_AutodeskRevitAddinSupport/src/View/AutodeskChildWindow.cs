/*
 * Child window whose context-help override only returns true.
 */
using System.Diagnostics.CodeAnalysis;

using Autodesk.UI.Windows;

namespace Autodesk.Revit.Addin.Support.View;

[ExcludeFromCodeCoverage]
public class AutodeskChildWindow : ChildWindow
{
    protected override bool OnContextHelp()
    {
        return true;
    }
}
