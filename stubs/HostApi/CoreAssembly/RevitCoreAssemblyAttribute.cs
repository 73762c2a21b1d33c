// Stand-in for the CAD host's data-model API: RevitCoreAssemblyAttribute, which marks the host's own assemblies.
using System;

namespace Autodesk.Revit.CoreAssembly
{
    [AttributeUsage(AttributeTargets.Assembly)]
    public sealed class RevitCoreAssemblyAttribute : Attribute
    {
    }
}
