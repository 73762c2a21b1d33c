/*
 * Checks that a value is numeric. GreaterThanZeroValidation and NonNegativeValidation call this
 * check before their own comparisons.
 */
using System;

namespace ASBaseLibrary
{
    // performs a validation that the object is a numeric
    public class NumericValidation : BaseValidation
    {
        public NumericValidation() : base()
        {
        }

        public override void Validation(object Value)
        {
            try
            {
                base.Validation(Value);

                // IsNumeric accepts numeric types and strings that parse as numbers, so "12.5"
                // passes and "abc" throws.
                if (!Microsoft.VisualBasic.Information.IsNumeric(Value))
                {
                    //Value is not numeric
                    throw new Exception(GeneralHelpers.DatabaseUtilities.GetGUIString(83251));
                }
            }
            catch (Exception exc)
            {
                Exception exception = exc;
                throw exception;
            }
        }
    }
}
