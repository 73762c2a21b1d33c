/*
 * Wraps a live Revit Parameter and reads every answer from it at call time, unlike
 * EvaluatedParameterProxy, which reads a cached snapshot. Two answers, whether the parameter is
 * built in and its value in storage units, come from non-public Parameter methods found by
 * reflection on each call; both throw InvalidOperationException when Revit lacks the method. The
 * definition proxy is created once, on first access, when the definition is an InternalDefinition.
 * ParameterProxyFactory builds this type for Parameter arguments, as used by ElementProxy and by
 * the live fallback in EvaluatedElementProxy.
 */
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.Revit.DB;
using System;
using System.Diagnostics.CodeAnalysis;
using System.Reflection;

namespace Autodesk.AECDM.Revit.RevitAPIProxy
{
    [ExcludeFromCodeCoverage]
    internal class ParameterProxy : IParameterProxy
    {
        public Parameter Parameter { get; }

        /// <summary>
        /// Stays null when the definition is not internal, so Definition then returns null on every
        /// read.
        /// </summary>
        private IInternalDefinitionProxy _definition;

        public IInternalDefinitionProxy Definition
        {
            get
            {
                if (_definition == null && Parameter.Definition is InternalDefinition internalDefinition)
                {
                    _definition = DefinitionProxyFactory.CreateDefinitionProxy(internalDefinition);
                }
                return _definition;
            }
        }

        internal ParameterProxy(Parameter parameter)
        {
            if (parameter == null)
            {
                throw new ArgumentNullException(nameof(parameter));
            }
            this.Parameter = parameter;
        }

        public long GetId()
        {
            return this.Parameter.Id.Value;
        }

        public bool HasValue()
        {
            return Parameter.HasValue;
        }

        public bool IsVisible()
        {
            // Non-internal definitions, such as external ones, are reported as not visible.
            return Parameter.Definition is InternalDefinition internalDef && internalDef.Visible;
        }

        public bool IsBuiltInParameter()
        {
            // The method is found by name through reflection on every call; the lookup result is
            // not cached.
            MethodInfo method = typeof(Parameter).GetMethod("isBuiltInParameter", BindingFlags.NonPublic | BindingFlags.Instance);
            if (method == null)
            {
                throw new InvalidOperationException("Cannot find non-public instance method Autodesk.Revit.DB.Parameter.isBuiltInParameter.");
            }
            // Invoke wraps any exception thrown inside Revit in a TargetInvocationException.
            return (bool)method.Invoke(Parameter, null);
        }

        public bool IsReadOnly()
        {
            return Parameter.IsReadOnly;
        }

        public bool IsNone()
        {
            return Parameter.StorageType == StorageType.None;
        }

        public bool IsInteger()
        {
            return Parameter.StorageType == StorageType.Integer;
        }

        public bool IsDouble()
        {
            return Parameter.StorageType == StorageType.Double;
        }

        public bool IsString()
        {
            return Parameter.StorageType == StorageType.String;
        }

        public bool IsElementId()
        {
            return Parameter.StorageType == StorageType.ElementId;
        }

        public string GetTypeId()
        {
            return Parameter.GetTypeId().TypeId;
        }

        public Abstractions.ParameterType GetParameterType()
        {
            // The reflective check runs first, so every classification pays for a reflection
            // lookup.
            if (this.IsBuiltInParameter())
            {
                return Abstractions.ParameterType.BuiltIn;
            }
            var proptypeId = this.GetTypeId();
            // A null or empty type id skips both prefix tests and yields Unknown.
            if (!string.IsNullOrEmpty(proptypeId))
            {
                // For example, a type id beginning "revit.local." is Local, and one beginning
                // "parameters." is Shared.
                if (proptypeId.StartsWith("revit.local."))
                {
                    return Abstractions.ParameterType.Local;
                }
                if (proptypeId.StartsWith("parameters."))
                {
                    return Abstractions.ParameterType.Shared;
                }
            }
            return Abstractions.ParameterType.Unknown;
        }

        public int AsInteger()
        {
            return this.Parameter.AsInteger();
        }

        public double AsDouble()
        {
            return this.Parameter.AsDouble();
        }

        public double AsDoubleInForgeStorageUnit()
        {
            MethodInfo method = typeof(Parameter).GetMethod("AsDoubleInForgeStorageUnit", BindingFlags.NonPublic | BindingFlags.Instance);
            if (method == null)
            {
                throw new InvalidOperationException("Cannot find method Parameter.AsDoubleInForgeStorageUnit in Revit API");
            }
            // Called with an empty argument array; the boxed result is unboxed to double.
            return (double)method.Invoke(Parameter, new object[0]);
        }

        public string AsString()
        {
            return this.Parameter.AsString();
        }

        public long AsElementIdValue()
        {
            // The raw long behind the ElementId; IsValidElementId treats -1 as invalid.
            return this.Parameter.AsElementId().Value;
        }

        public bool IsValidElementId()
        {
            // Same rule as EvaluatedParameterProxy, applied to live values.
            return this.IsElementId() && this.AsElementIdValue() > -1;
        }
    }
}
