/*
 * Lets hash-based collections such as dictionaries and sets compare NumberingParameter values,
 * deciding equality through Extension.Equal and bucketing by ParameterId and
 * NumberingParameterType.
 */
using System;
using System.Collections.Generic;
using Autodesk.Revit.DB;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.NumberingUI
{
    /// <summary>
    /// Defines an equality method and hash code calculation for NumberingParameter
    /// </summary>
    internal class NumberingParameterEqualityComparer : IEqualityComparer<NumberingParameter>
    {
        public bool Equals(NumberingParameter x, NumberingParameter y)
        {
            return Extension.Equal(x, y);
        }

        public int GetHashCode([DisallowNull] NumberingParameter obj)
        {
            // Combines only ParameterId and NumberingParameterType into the hash; a null obj
            // throws here, which the DisallowNull attribute signals to callers.
            return HashCode.Combine(obj.ParameterId, obj.NumberingParameterType);
        }
    }
}
