// Stand-in for the vendor's helper library: Maybe<T>, a value that may be missing.
using System;

namespace Autodesk.Extensions
{
    public readonly struct Maybe<T>
    {
        private readonly T _value;

        private Maybe(T value)
        {
            _value = value;
            HasValue = true;
        }

        public static Maybe<T> None => default;

        public static Maybe<T> From(T value) => value == null ? None : new Maybe<T>(value);

        public bool HasValue { get; }

        public bool HasNoValue => !HasValue;

        /// <summary>The value; a missing one throws.</summary>
        public T Value => HasValue ? _value : throw new InvalidOperationException("The Maybe has no value.");
    }
}
