/*
 * Checks that a value is numeric and strictly greater than zero. The base numeric check runs
 * first, so a non-numeric value fails with the numeric message before any comparison.
 */
using System;

namespace ASBaseLibrary
{
    // Performs a validation that the object is greater than 0
    public class GreaterThanZeroValidation : NumericValidation
    {
        public GreaterThanZeroValidation() : base()
        {
        }

        public override void Validation(object Value)
        {
            try
            {
                base.Validation(Value);

                // The late-bound VB comparison reads numeric strings as numbers, then the result
                // is negated. For example, "5" passes, while 0 and -3 throw.
                if (Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(
                    Microsoft.VisualBasic.CompilerServices.Operators.NotObject(
                        Microsoft.VisualBasic.CompilerServices.Operators.CompareObjectGreater(Value, (double)0, false))))
                {
                    // Value not > 0
                    throw new Exception(GeneralHelpers.DatabaseUtilities.GetGUIString(83253));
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
