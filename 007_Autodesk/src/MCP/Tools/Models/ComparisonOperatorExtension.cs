/*
 * Evaluates a ComparisonOperator between a Revit parameter value and a text operand, picking the
 * comparison from the parameter value's runtime type: strings, whole numbers widened to long, or
 * floating types widened to double. The operand is parsed to match that type. Each branch accepts
 * only some operators and throws ArgumentException for the rest, for an operand that does not
 * parse, or for an unsupported value type.
 */
using Autodesk.Revit.DB;
using System;
using System.Globalization;
using System.Runtime.ConstrainedExecution;

namespace Autodesk.MCP.Tools.Models {
    public static class ComparisonOperatorExtension {
        public static bool IsInteger(object value)
        {
            return value is sbyte
                || value is byte
                || value is short
                || value is ushort
                || value is int
                || value is uint
                || value is long
                || value is ulong;
        }

        public static bool IsFloatingPoint(object value)
        {
            return value is float || value is double || value is decimal;
        }

        public static bool Eval(this ComparisonOperator oper, object paramValue, string valToCompare)
        {
            // A null or empty operand yields false for every operator and value type, before any
            // type check or parsing.
            if (string.IsNullOrEmpty(valToCompare))
                return false;

            // All four string operators ignore case and compare ordinally, so "Wall" Contains "wa"
            // is true.
            if (paramValue is string paramStr)
            {
                return oper switch
                {
                    ComparisonOperator.Contains => paramStr.Contains(valToCompare, StringComparison.OrdinalIgnoreCase),
                    ComparisonOperator.StartsWith => paramStr.StartsWith(valToCompare, StringComparison.OrdinalIgnoreCase),
                    ComparisonOperator.EndsWith => paramStr.EndsWith(valToCompare, StringComparison.OrdinalIgnoreCase),
                    ComparisonOperator.Equals => string.Equals(paramStr, valToCompare, StringComparison.OrdinalIgnoreCase),
                    _ => throw new ArgumentException($"Operator '{oper}' is not supported for string values."),
                };
            }
            else if (IsInteger(paramValue))
            {
                // The operand must be a whole number, so comparing an int parameter with "3.5"
                // throws here instead of rounding. With 5 and "10", LessThan evaluates 5 < 10,
                // which is true.
                if (!long.TryParse(valToCompare, out var valLong))
                    throw new ArgumentException("Value '" + valToCompare + "' is not a valid integer.");

                // A ulong above long.MaxValue makes Convert.ToInt64 throw OverflowException.
                var paramLong = Convert.ToInt64(paramValue);
                
                return oper switch
                {
                    ComparisonOperator.Equals => paramLong == valLong,
                    ComparisonOperator.LessThan => paramLong < valLong,
                    ComparisonOperator.GreaterThan => paramLong > valLong,
                    _ => throw new ArgumentException($"Operator '{oper}' is not supported for integer values."),
                };
            }
            else if (IsFloatingPoint(paramValue))
            {
                // Parsing uses the invariant culture, so the decimal separator is always a dot.
                if (!double.TryParse(valToCompare, NumberStyles.Float, CultureInfo.InvariantCulture, out var valDouble))
                    throw new ArgumentException("Value '" + valToCompare + "' is not a valid floating-point number.");

                // Float and decimal values are widened to double, and the comparison itself is
                // delegated to MathComparisonUtils.
                var paramDouble = Convert.ToDouble(paramValue);

                return oper switch
                {
                    ComparisonOperator.Equals => MathComparisonUtils.IsAlmostEqual(paramDouble, valDouble),
                    ComparisonOperator.LessThan => MathComparisonUtils.IsLessThan(paramDouble, valDouble),
                    ComparisonOperator.GreaterThan => MathComparisonUtils.IsGreaterThan(paramDouble, valDouble),
                    _ => throw new ArgumentException($"Operator '{oper}' is not supported for floating-point values."),
                };
            }
            else
            {
                // A null paramValue also ends up here, where GetType throws NullReferenceException
                // rather than ArgumentException.
                throw new ArgumentException("Parameter type '" + paramValue.GetType().Name + "' is not supported for comparison.");
            }
        }

    }
}
