/*
 * Lists the element values that are exported as property-group parameters outside the normal
 * parameter enumeration, each mapped to a parameter schema type id. It also supplies a proxy that
 * reads those values from a Revit element. The provider iterates SpecialParametersMap and pairs
 * each parsed schema with a SpecialParametersSchemaValue built from the element and that key. Four
 * types are read as strings; ElementContext is the only one read as an int.
 */
using Autodesk.AECDM.Revit.RevitAPIProxy.Abstractions;
using Autodesk.AECDM.TraversalAPI;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.RevitComponentProvider.PropertyGroupComponent
{
    /// <summary>
    /// These parameters were skipped in normal parameters enumeration.
    /// </summary>
    internal class SpecialParameters
    {
        public enum SpecialParametersType
        {
            ElemFamilyName,
            ElemName,

            ElementContext,

            ExternalId,

            Category,
        }

        /// <summary>
        /// Instance has the value 0 and Type the value 1, which AsInteger relies on when turning
        /// the context into its exported number.
        /// </summary>
        public enum AECElementContext
        {
            Instance,
            Type,
        }

        /// <summary>
        /// Every member of the enum has an entry here. The provider exports only the keys of this
        /// map, and a key with no matching case in the proxy's readers throws and is recorded as
        /// skipped.
        /// </summary>
        public static readonly Dictionary<SpecialParametersType, string> SpecialParametersMap = new Dictionary<SpecialParametersType, string>
        {
            {SpecialParametersType.ElemFamilyName, "autodesk.revit.parameter:parameter.elemFamilyName-2.0.0"},
            {SpecialParametersType.ElemName, "autodesk.revit.parameter:parameter.elemName-2.0.0"},
            {SpecialParametersType.ElementContext, "autodesk.revit.parameter:parameter.elementContext-2.0.0"},
            {SpecialParametersType.ExternalId, "autodesk.revit.parameter:externalId-2.0.0"},
            {SpecialParametersType.Category, "autodesk.revit.parameter:parameter.category-2.0.1"},
        };
    }

    /// <summary>
    /// Mapping the Revit special parameter value to the Schema parameter value.
    /// </summary>
    internal class SpecialParametersSchemaValue : IPrimitiveParameterProxy
    {
        private readonly IElementProxy _elementProxy;
        private readonly SpecialParameters.SpecialParametersType _specialParamType;

        private string AsString()
        {
            // ElementContext has no string form and falls to the default case, which throws.
            switch (_specialParamType)
            {
                case SpecialParameters.SpecialParametersType.ElemFamilyName:
                    return _elementProxy.GetFamilyName();
                case SpecialParameters.SpecialParametersType.ElemName:
                    return _elementProxy.GetName();
                case SpecialParameters.SpecialParametersType.ExternalId:
                    return _elementProxy.GetUniqueId();
                case SpecialParameters.SpecialParametersType.Category:
                    return GetOverriddenCategoryTypeId();
                default:
                    throw new InvalidOperationException($"Unsupported Special Parameter Type({_specialParamType}) AsString");
            }
        }

        public int AsInteger()
        {
            if (_specialParamType == SpecialParameters.SpecialParametersType.ElementContext)
            {
                // An element type yields Type, which is greater than zero, so the result is 1; an
                // instance yields 0.
                return (_elementProxy.IsElementType() ? SpecialParameters.AECElementContext.Type : SpecialParameters.AECElementContext.Instance) > 0 ? 1 : 0;
            }

            throw new InvalidOperationException("Unsupported Special Parameter Type AsInteger");
        }

        internal SpecialParametersSchemaValue(IElementProxy elementProxy, SpecialParameters.SpecialParametersType specialParamType)
        {
            _elementProxy = elementProxy ?? throw new ArgumentNullException(nameof(elementProxy));
            _specialParamType = specialParamType;
        }

        /// <summary>
        /// Special parameters are read as strings, except ElementContext, which is an int.
        /// </summary>
        public T AsValue<T>()
        {
            if (typeof(T) == typeof(string)) return (T)(object)AsString();
            if (typeof(T) == typeof(int)) return (T)(object)AsInteger();
            throw new NotSupportedException($"Special parameter value as {typeof(T).Name} is not supported.");
        }

        private string GetOverriddenCategoryTypeId()
        {
            // Elements without a category id, or whose category has no built-in category type id,
            // export an empty string.
            if (!_elementProxy.GetCategoryId().HasValue)
            {
                return string.Empty;
            }
            var catId = _elementProxy.GetCategory()?.GetBuiltInCategoryTypeId();
            if (string.IsNullOrEmpty(catId))
            {
                return string.Empty;
            }
            // Keeps the text before the first hyphen and appends version 2.0.0; for example,
            // "a:b-1.0.0" becomes "a:b-2.0.0".
            var catWithoutVersion = catId.Substring(0, catId.IndexOf('-'));

            return catWithoutVersion + "-2.0.0";
        }
    }
}
