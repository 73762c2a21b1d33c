/*
 * Turns a parameter proxy into a primitive single value whose CLR type follows the schema
 * property's primitive data type.
 */
using System;
using Autodesk.AECDM.Schema;
using Autodesk.AECDM.TraversalAPI.Abstractions;

namespace Autodesk.AECDM.TraversalAPI
{
    internal static class ParameterValue
    {
        internal static PrimitiveSingleBase Create(SchemaProperty schemaProperty, IPrimitiveParameterProxy value)
        {
            // Data types without a case here, such as Int8, Uint64, Float32 or Uri, reach the
            // default and throw NotImplementedException.
            switch (schemaProperty.PrimitiveDataType)
            {
                case PrimitiveDataType.Int32:
                    return new PrimitiveSingle<int>(value.AsValue<int>());
                case PrimitiveDataType.Int64:
                    // Int64 is read as an int and widened, so the proxy must supply an
                    // int-compatible value; values outside int range cannot arrive through this
                    // path.
                    return new PrimitiveSingle<long>(value.AsValue<int>());
                case PrimitiveDataType.Uint32:
                    return new PrimitiveSingle<uint>(value.AsValue<uint>());
                case PrimitiveDataType.Float64:
                    return new PrimitiveSingle<double>(value.AsValue<double>());
                // A date is kept as text under the alternative typeid "DateTime". It therefore
                // reports typeid DateTime but primitive type String.
                case PrimitiveDataType.DateTime:
                    return new PrimitiveSingle<string>("DateTime", value.AsValue<string>());
                case PrimitiveDataType.String:
                    return new PrimitiveSingle<string>(value.AsValue<string>());
                case PrimitiveDataType.Bool:
                    return new PrimitiveSingle<bool>(value.AsValue<bool>());
                case PrimitiveDataType.Enum:
                    // An enum is stored as an int, with its single typeid as the alternative
                    // typeid. Zero or several typeids leave no single typeid to choose, so they
                    // throw.
                    if (schemaProperty.Typeids.Count != 1)
                    {
                        throw new InvalidOperationException("Enum typeid count should be 1");
                    }
                    return new PrimitiveSingle<int>(schemaProperty.Typeids[0], value.AsValue<int>());
                default:
                    throw new NotImplementedException();
            }
        }
    }
}
