/*
 * Checks that a value is numeric and not negative, with zero allowed. The numeric check in the
 * base class runs before the comparison.
 */
using System;

namespace ASBaseLibrary
{
    // performs a validation that the object is a non negative value
    public class NonNegativeValidation : NumericValidation
    {
        public NonNegativeValidation() : base()
        {
        }

        public override void Validation(object Value)
        {
            try
            {
                base.Validation(Value);

                // The VB comparison converts Value to a number first. For example, 0 passes and
                // -0.1 throws.
                if (Microsoft.VisualBasic.CompilerServices.Operators.ConditionalCompareObjectLess(Value, (double)0, false))
                {
                    // Value not >= 0
                    throw new Exception(GeneralHelpers.DatabaseUtilities.GetGUIString(83252));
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
