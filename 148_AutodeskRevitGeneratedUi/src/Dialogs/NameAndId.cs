/*
 * Pairs a display name with a Revit ElementId so the pair behaves as a value: equality, hashing
 * and the == and != operators all compare both fields, while ToString shows only the name.
 */
using Autodesk.Revit.DB;

namespace Autodesk.Revit.GeneratedUi.Dialogs {
    internal class NameAndId {
        public string Name { get; set; }
        public ElementId Id { get; set; }

        public NameAndId(string name, ElementId id) {
            Name = name;
            Id = id;
        }

        public override bool Equals(object obj) {
            var identity = obj as NameAndId;
            return identity != null && Equals(identity);
        }

        public bool Equals(NameAndId other) {
            if (other is null) {
                return false;
            }

            // Two items with the same name but different ids are not equal, and neither are two
            // with the same id but different names.
            return Name == other.Name && Id.Equals(other.Id);
        }

        public override int GetHashCode() {
            // The tuple hash combines both fields, matching Equals, so equal pairs always produce
            // the same hash code.
            return (Name, Id).GetHashCode();
        }

        /// <summary>
        /// Two nulls compare equal, while a null and a non-null item do not.
        /// </summary>
        public static bool operator ==(NameAndId left, NameAndId right) {
            if (left is null) {
                return right is null;
            }

            return left.Equals(right);
        }

        public static bool operator !=(NameAndId left, NameAndId right) {
            return !(left == right);
        }

        public override string ToString() {
            return Name;
        }
    }
}
