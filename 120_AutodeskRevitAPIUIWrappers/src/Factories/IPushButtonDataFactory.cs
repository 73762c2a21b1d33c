/*
 * Creates push button data from its name, label text, assembly and class name.
 */
#region Namespaces

using System.Diagnostics.CodeAnalysis;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers.Factories
{
    public interface IPushButtonDataFactory
    {
        IPushButtonData Create(string name, string text, string assemblyName, string className);
    }
}
