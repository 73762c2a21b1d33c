using System.Diagnostics.CodeAnalysis;
using System.Windows.Controls;

namespace UserInterfaceUtility.Framework.Validators
{
    /// <summary>
    /// Number range Validator
    /// Checks if number is within given range.
    /// </summary>
    [SuppressMessage("Microsoft.Naming", "CA1709:IdentifiersShouldBeCasedCorrectly", MessageId = "ValueConverters", Justification = "Conforms to WPF style")]
    public class IntRangeValidationRule : ValidationRule
    {
        /// <summary>
        /// Min value for validation
        /// </summary>
        public double Min { get; set; }
        /// <summary>
        /// Max value for validation
        /// </summary>
        public double Max { get; set; }
        /// <summary>
        /// Message to display if value not convertable to a number
        /// </summary>
        public string InvalidFormatErrorMessage { get; set; }
        /// <summary>
        /// Message to display if value not between Min and Max
        /// </summary>
        public string OutOfRangeErrorMessage { get; set; }

        /// <summary>
        /// Override Validation to check if number between Min and Max.
        /// </summary>
        public override ValidationResult Validate(object value,
            System.Globalization.CultureInfo cultureInfo)
        {
            // Empty input stays 0, so it passes only when 0 lies between Min and Max. Parsing uses
            // the current thread culture, not cultureInfo, and accepts decimals such as "2.5". A
            // null or non-string value throws inside the try and is reported as an invalid format.
            double digit = 0;
            try
            {
                if (((string)value).Length > 0)
                    digit = double.Parse((string)value);
            }
            catch (System.Exception)
            {
                return new ValidationResult(false, InvalidFormatErrorMessage);
            }

            // The bounds are inclusive: with Min 1 and Max 10, both 1 and 10 pass.
            return (digit < Min || digit > Max) ?
                new ValidationResult(false, OutOfRangeErrorMessage) :
                new ValidationResult(true, null);
        }
    }
}
