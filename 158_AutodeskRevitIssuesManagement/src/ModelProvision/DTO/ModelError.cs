/*
 * Error message with a fixed Icon value, compared by value. Two instances are equal when Text and
 * Icon match, and since Icon is constant this comes down to Text.
 */
using System;

namespace Autodesk.Revit.Issues.Management.ModelProvision.DTO
{
    public sealed class ModelError : IEquatable<ModelError>
    {
        public ModelError() { }

        public ModelError(string text)
        {
            Text = text;
        }

        public string Icon => "CONE";

        public string? Text { get; set; }

        public override bool Equals(object? obj)
        {
            return Equals(obj as ModelError);
        }

        public bool Equals(ModelError? other)
        {
            if (other is null)
                return false;

            if (ReferenceEquals(this, other))
                return true;

            if (GetType() != other.GetType())
                return false;

            return Text == other.Text && Icon == other.Icon;
        }

        /// <summary>
        /// Hashes the same (Text, Icon) pair that Equals compares, so equal errors give equal hash
        /// codes.
        /// </summary>
        public override int GetHashCode() => (Text, Icon).GetHashCode();

        /// <summary>
        /// Two nulls are equal, and a null left side never equals an instance. A null right side
        /// falls through to Equals, which returns false.
        /// </summary>
        public static bool operator ==(ModelError a, ModelError b)
        {
            if (a is null)
            {
                if (b is null)
                    return true;

                return false;
            }

            return a.Equals(b);
        }

        public static bool operator !=(ModelError a, ModelError b) => !(a == b);
    }
}
