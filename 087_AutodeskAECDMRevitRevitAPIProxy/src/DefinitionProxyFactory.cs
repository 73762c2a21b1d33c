/*
 * Wraps an InternalDefinition in an InternalDefinitionProxy and returns the concrete type; a null
 * definition throws ArgumentNullException from the base constructor.
 */
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.Revit.DB;

namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    internal static class DefinitionProxyFactory
    {
        public static InternalDefinitionProxy CreateDefinitionProxy(InternalDefinition definition)
        {
            return new InternalDefinitionProxy(definition);
        }
    }
}
