/*
 * Checks that a value lies in the inclusive range set at construction. It derives directly from
 * BaseValidation with no numeric pre-check, so a string that cannot be read as a number makes the
 * VB comparison itself throw, and that error is passed on.
 */
using System;

namespace ASBaseLibrary
{
    // performs a validation that the object is a numeric and that
    // it is in the range [Lower,Upper]
    public class RangeValidation : BaseValidation
    {
        private const int ID_OUT_OF_RANGE = 20097;

        private double m_Lower;
        private double m_Upper;

        public RangeValidation(double Lower, double Upper)
        {
            // Equal bounds are rejected too, so a single-value range such as 5 to 5 cannot be
            // built.
            if (Upper <= Lower)
            {
                throw new Exception("Upper value must be greater than the Lower value");
            }

            this.m_Lower = Lower;
            this.m_Upper = Upper;
        }

        public override void Validation(object Value)
        {
            try
            {
                base.Validation(Value);

                // Both bounds are inclusive. With Lower 0 and Upper 10, both 0 and 10 pass, while
                // -1 and 10.5 throw.
                if (Microsoft.VisualBasic.CompilerServices.Conversions.ToBoolean(
                    Microsoft.VisualBasic.CompilerServices.Operators.OrObject(
                        Microsoft.VisualBasic.CompilerServices.Operators.CompareObjectLess(Value, this.m_Lower, false),
                        Microsoft.VisualBasic.CompilerServices.Operators.CompareObjectGreater(Value, this.m_Upper, false))))
                {
                    // Value is out of range
                    throw new Exception("Value is outside the range " +
                                            Microsoft.VisualBasic.CompilerServices.Conversions.ToString(this.m_Lower) + " to " +
                                            Microsoft.VisualBasic.CompilerServices.Conversions.ToString(this.m_Upper));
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
