/*
 * Picks the parameter proxy by argument type: a ParameterCache yields a snapshot
 * EvaluatedParameterProxy, and a live Revit Parameter yields a ParameterProxy. Overload resolution
 * makes the choice at compile time from the argument's static type.
 */
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.Revit.DB;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    [ExcludeFromCodeCoverage]
    internal static class ParameterProxyFactory
    {
        public static IParameterProxy CreateParameterProxy(ParameterCache parameter)
        {
            return new EvaluatedParameterProxy(parameter);
        }

        public static IParameterProxy CreateParameterProxy(Parameter parameter)
        {
            return new ParameterProxy(parameter);
        }
    }
}
