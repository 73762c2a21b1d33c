/*
 * Range records read from range data, plus a validator that checks an integer, floating or enum
 * value against one of them. Each Validate starts valid and runs its checks in order; any failing
 * check sets IsValid false and overwrites Message, so the last failing check supplies the message.
 */
using System.Collections.Generic;
using System.Linq;

namespace Autodesk.AECDM.Schema.SchemaRepository
{
    public class FloatRange
    {
        public string SpecTypeId { get; set; }
        /// <summary>
        /// Bound checks apply only when their From flag is true; with both flags false, any value
        /// passes.
        /// </summary>
        public bool FromBottom { get; set; }
        public double BottomBoundary { get; set; }
        public bool FromTop { get; set; }
        public double TopBoundary { get; set; }
    }

    public class IntRange
    {
        public string SpecTypeId { get; set; }
        public bool FromBottom { get; set; }
        public long BottomBoundary { get; set; }
        public bool FromTop { get; set; }
        public long TopBoundary { get; set; }
     }

    public class EnumValue
    {
        /// <summary>
        /// Gets or sets the name
        /// </summary>
        public string Name { get; set; }
        /// <summary>
        /// Gets or sets the value
        /// </summary>
        public int Value { get; set; }
    }

    public class EnumRange
    {
        public string SpecTypeId { get; set; }
        public List<EnumValue> Values { get; set; }
     }

    public class ParameterValueRange
    {
        public string SpecTypeId { get; set; }
        public string RangeType { get; set; }
        public IntRange IntRange { get; set; }
        public FloatRange FloatRange { get; set; }
        public EnumRange EnumRange { get; set; }
     }
    /// <summary>
    /// Value validate result
    /// </summary>
    public class ValueValidationResult
    {
        /// <summary>
        /// valid or not
        /// </summary>
        public bool IsValid { get; set; }
        /// <summary>
        /// Left null on success; set only by a failing check.
        /// </summary>
        public string Message { get; set; }
     }

    public class ParammeterValueValidator
    {
        public static ValueValidationResult Validate(IntRange range, long value)
        {
            ValueValidationResult result = new ValueValidationResult() { IsValid = true };
            // Comparisons are strict, so bounds are inclusive: bottom 10 accepts 10 and rejects 9.
            if (range.FromBottom && value < range.BottomBoundary)
            {
                result.IsValid = false;
                result.Message = $"value({value}) is less than bottom boundary({range.BottomBoundary}).";
            }

            // If both checks fail, which can happen only when bottom exceeds top, the top message
            // replaces the bottom one.
            if(range.FromTop && value > range.TopBoundary)
            {
                result.IsValid = false;
                result.Message = $"value({value}) is more then top boundary({range.TopBoundary}).";
            }

            return result;
        }

        public static ValueValidationResult Validate(FloatRange range, double value)
        {
            ValueValidationResult result = new ValueValidationResult() { IsValid = true };
            // This exact check and the tolerant one below test the same bound; for bottom 1.0 and
            // value 0.5 both fail, and the later message, with delta 0.5, is returned.
            if (range.FromBottom && value < range.BottomBoundary)
            {
                result.IsValid = false;
                result.Message = $"value({value}) is less than bottom boundary({range.BottomBoundary}).";
            }
            // The top check allows up to 1e-9 over the boundary: top 5.0 accepts 5.0000000001
            // (delta 1e-10) and rejects 5.00001.
            var delta = value - range.TopBoundary;
            if (range.FromTop && delta > 1e-9)
            {
                result.IsValid = false;
                result.Message = $"value({value}) is more then top boundary({range.TopBoundary}). " + $"delta(value - top) is {delta} is bigger than 1e-9";
            }
            // This check uses the FromBottom flag and a 1e-9 tolerance against the bottom boundary,
            // reporting it with the bottom-boundary message.
            delta = range.BottomBoundary - value;
            if (range.FromBottom && delta > 1e-9)
            {
                result.IsValid = false;
                result.Message = $"value({value}) is less than bottom boundary({range.BottomBoundary}). " + $"delta(bottone - value) is {delta}is bigger than 1e-9";
            }

            return result;
        }

        public static ValueValidationResult Validate(EnumRange range, long value)
        {
            ValueValidationResult result = new ValueValidationResult() { IsValid = true };
            // Only the integer Value is compared, not Name; with an empty Values list every value
            // fails.
            if(!range.Values.Any(item => item.Value == value))
            {
                result.IsValid = false;
                // For values 0 Off and 1 On with input 2, the message reads value(2) is out of
                // range (0 => Off, 1 => On).
                var allValues = range.Values.Select(item => $"{item.Value} => {item.Name}").ToList();
                string strValues = string.Join(", ", allValues);
                result.Message = $"value({value}) is out of range ({strValues}).";
            }
            
            return result;
        }
    }

}
