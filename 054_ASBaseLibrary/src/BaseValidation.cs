namespace ASBaseLibrary
{
    /// <summary>
    /// Represents a validation for an object specification differing validations
    /// may apply to an object depend on the context.
    /// For example if E is an a table field which represents a thickness of a beam then
    /// the validations to be applied are:
    ///     IsNumeric
    ///     NonNegative
    ///     etc
    /// </summary>
    public abstract class BaseValidation
    {
        protected BaseValidation()
        {
        }

        /// <summary>
        /// Overrides throw an exception whose message describes the failure; returning normally
        /// means the value passed.
        /// </summary>
        public virtual void Validation(object Value)
        {
        }
    }
}
