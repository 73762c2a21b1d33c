
namespace Autodesk.AECDM.RevitConversion
{
    /// <summary>
    /// A host value on its way through a conversion: the conversions are extension methods
    /// To(this Converting&lt;T&gt;, out TResult) that read the value and the context.
    /// </summary>
    public sealed class Converting<T> : HasAECDMContext
    {
        internal Converting(T from, AECDMContext context) : base(context)
        {
            From = from;
        }

        public T From { get; }

        /// <summary>
        /// The same value seen as one of its base types, so the base type's conversions apply;
        /// a value that is not a TOther throws InvalidCastException.
        /// </summary>
        public Converting<TOther> As<TOther>() => new Converting<TOther>((TOther)(object)From!, Context);
    }
}
