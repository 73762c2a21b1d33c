/*
 * Passes the four strings, in the same order, to Revit's PushButtonData constructor and wraps the
 * result in a new PushButtonDataAdapter.
 */
#region Namespaces

using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.APIUI.Wrappers.Impl;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers.Factories.Impl
{
    [ExcludeFromCodeCoverage]
    public class PushButtonDataFactory : IPushButtonDataFactory
    {
        public IPushButtonData Create(string name, string text, string assemblyName, string className)
        {
            return new PushButtonDataAdapter(new Revit.UI.PushButtonData(name, text, assemblyName, className));
        }
    }
}
