// Stand-in for the ribbon library: RibbonGlobalHandler, the command that runs ribbon items that carry none of their own.
using System.Windows.Input;

namespace Autodesk.Windows;

public static class RibbonGlobalHandler
{
    public static ICommand Command { get; set; }
}
