/*
 * Holds a reference to one of the object kinds below for P21 output. Each implicit conversion
 * stores its argument in Value, and WriteToP21 later reads that object's runtime type to decide
 * how to write it. A default struct or a null argument leaves the choice empty. There is no tag
 * field, so the stored object's own type is the only record of which member was chosen.
 */
namespace IFC2X3
{
    using System.IO;
    using EbInstanceModel;
    using System.Runtime.InteropServices;

    /// <summary>
    /// Select IfcObjectReferenceSelect: Value and the typed fields share one reference slot; an entity is written as "#" plus its
    /// instance number, any other value wrapped in its type name, an empty choice as "$".
    /// </summary>
    [StructLayout(LayoutKind.Explicit)]
    public struct IfcObjectReferenceSelect
    {
        /// <summary>
        /// All thirteen typed fields overlap this reference, so assigning one overwrites the
        /// others. Reading a field whose type differs from the stored object's type still returns
        /// that object with no check, so read only the matching field.
        /// </summary>
        [FieldOffset(0)]
        public P21Base Value;
        [FieldOffset(0)]
        public IfcMaterial AIfcMaterial;
        [FieldOffset(0)]
        public IfcPerson AIfcPerson;
        [FieldOffset(0)]
        public IfcDateAndTime AIfcDateAndTime;
        [FieldOffset(0)]
        public IfcMaterialList AIfcMaterialList;
        [FieldOffset(0)]
        public IfcOrganization AIfcOrganization;
        [FieldOffset(0)]
        public IfcCalendarDate AIfcCalendarDate;
        [FieldOffset(0)]
        public IfcLocalTime AIfcLocalTime;
        [FieldOffset(0)]
        public IfcPersonAndOrganization AIfcPersonAndOrganization;
        [FieldOffset(0)]
        public IfcMaterialLayer AIfcMaterialLayer;
        [FieldOffset(0)]
        public IfcExternalReference AIfcExternalReference;
        [FieldOffset(0)]
        public IfcTimeSeries AIfcTimeSeries;
        [FieldOffset(0)]
        public IfcAddress AIfcAddress;
        [FieldOffset(0)]
        public IfcAppliedValue AIfcAppliedValue;

        /// <summary>
        /// Setting Value is all a conversion needs, since the typed fields share its slot. The
        /// conversions below repeat this for each member type.
        /// </summary>
        public static implicit operator IfcObjectReferenceSelect(IfcMaterial value)
        {
            return new IfcObjectReferenceSelect { Value = value };
        }

        public static implicit operator IfcObjectReferenceSelect(IfcPerson value)
        {
            return new IfcObjectReferenceSelect { Value = value };
        }

        public static implicit operator IfcObjectReferenceSelect(IfcDateAndTime value)
        {
            return new IfcObjectReferenceSelect { Value = value };
        }

        public static implicit operator IfcObjectReferenceSelect(IfcMaterialList value)
        {
            return new IfcObjectReferenceSelect { Value = value };
        }

        public static implicit operator IfcObjectReferenceSelect(IfcOrganization value)
        {
            return new IfcObjectReferenceSelect { Value = value };
        }

        public static implicit operator IfcObjectReferenceSelect(IfcCalendarDate value)
        {
            return new IfcObjectReferenceSelect { Value = value };
        }

        public static implicit operator IfcObjectReferenceSelect(IfcLocalTime value)
        {
            return new IfcObjectReferenceSelect { Value = value };
        }

        public static implicit operator IfcObjectReferenceSelect(IfcPersonAndOrganization value)
        {
            return new IfcObjectReferenceSelect { Value = value };
        }

        public static implicit operator IfcObjectReferenceSelect(IfcMaterialLayer value)
        {
            return new IfcObjectReferenceSelect { Value = value };
        }

        public static implicit operator IfcObjectReferenceSelect(IfcExternalReference value)
        {
            return new IfcObjectReferenceSelect { Value = value };
        }

        public static implicit operator IfcObjectReferenceSelect(IfcTimeSeries value)
        {
            return new IfcObjectReferenceSelect { Value = value };
        }

        public static implicit operator IfcObjectReferenceSelect(IfcAddress value)
        {
            return new IfcObjectReferenceSelect { Value = value };
        }

        public static implicit operator IfcObjectReferenceSelect(IfcAppliedValue value)
        {
            return new IfcObjectReferenceSelect { Value = value };
        }

        public void WriteToP21(StreamWriter writer)
        {
            // The first else pairs with the type test and the last else with this null test. An
            // empty choice therefore writes "$" before Value is used.
            if (Value != null)
                if (Value is P21Instance)
                {
                    P21Instance instance = Value as P21Instance;
                    // An entity is written only as a reference, never inline; for example, an
                    // instance whose EIN is 7 writes #7.
                    writer.Write("#" + instance.EIN.ToString());
                }
                else
                {
                    // Anything stored that is not a P21Instance uses its runtime class name in
                    // upper case as the keyword, and its own WriteToP21 supplies the text between
                    // the parentheses.
                    writer.Write(Value.GetType().Name.ToUpper() + "(");
                    Value.WriteToP21(writer);
                    writer.Write(")");
                }
            else
                writer.Write("$");
        }
    }
}
