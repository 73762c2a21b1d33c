/*
 * Builds a Revit ContextualHelp after mapping the wrapper help type to Revit's enum through
 * EnumConverter, then wraps it in a ContextualHelpAdapter. The path string is handed to Revit
 * unchanged.
 */
#region Namespaces

using System.Diagnostics.CodeAnalysis;
using Autodesk.Revit.API.Wrappers.Helpers;
using Autodesk.Revit.APIUI.Wrappers.Factories;
using Autodesk.Revit.APIUI.Wrappers.Impl;

#endregion

namespace Autodesk.Revit.APIUI.Wrappers.Factories.Impl
{
    [ExcludeFromCodeCoverage]
    public class ContextualHelpFactory : IContextualHelpFactory
    {
        public IContextualHelp Create(ContextualHelpType helpType, string helpPath)
        {
            var help = new Revit.UI.ContextualHelp(EnumConverter.Convert<ContextualHelpType, Revit.UI.ContextualHelpType>(helpType), helpPath);
            return new ContextualHelpAdapter(help);
        }
    }
}
