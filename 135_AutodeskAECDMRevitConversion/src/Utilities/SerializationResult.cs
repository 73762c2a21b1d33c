/*
 * Holds the serialization state of one element, a status plus optional data. A result starts as
 * Pending or Invalid. SetData moves it to Initialized, or to Invalid when the naming helper is
 * empty. Invalidate makes it Invalid. ExtractComponentForDispatch turns its data into a component,
 * marks it Dispatched or Invalid, and releases the data.
 */
#nullable enable
using Autodesk.AECDM.DataTypes.Aec;
using Autodesk.AECDM.RevitConversion.GeometryObject;
using System;

namespace Autodesk.AECDM.RevitConversion.Utilities
{
    internal sealed class SerializationResult
    {
        public SerializationResult(SerializationStatus status)
        {
            // Only Invalid and Pending are allowed here; other states are reached through the
            // methods below.
            if (status != SerializationStatus.Invalid && status != SerializationStatus.Pending)
            {
                throw new ArgumentException("Improper status setting on construction: " + status + ".");
            }
            Datum = null;
            Status = status;
        }

        /// <summary>
        /// Each access builds a new instance, so cached entries never share state.
        /// </summary>
        public static SerializationResult Pending => new(SerializationStatus.Pending);
        public static SerializationResult Invalid => new(SerializationStatus.Invalid);

        public SerializationData? Datum { get; private set; }

        public GeometryComponent? ExtractComponentForDispatch()
        {
            var result = Datum?.ToComponent();
            if (null != result)
            {
                // Invisible data returns null before the status and Datum are changed, so the
                // result stays Initialized with its data.
                if (Datum!.Invisible)
                {
                    return null;
                }
                Status = SerializationStatus.Dispatched;
            }
            else
            {
                // When no component can be built, the result becomes Invalid and the data is
                // dropped.
                Status = SerializationStatus.Invalid;
            }
            Datum = null;
            return result;
        }

        public SerializationResult Invalidate()
        {
            Status = SerializationStatus.Invalid;
            Datum = null;
            return this;
        }

        public SerializationResult SetData(SerializationData datum)
        {
            if (datum.NamingHelper.IsEmpty())
            {
                return Invalidate();
            }
            Status = SerializationStatus.Initialized;
            Datum = datum;
            return this;
        }

        public SerializationStatus Status { get; private set; }

        public bool HasGeometry() =>
            Status == SerializationStatus.Initialized && (Datum?.Valid ?? false);

        /// <summary>
        /// Pending counts as invalid because it has no geometry. Dispatched counts as valid even
        /// though its data has been cleared.
        /// </summary>
        public bool IsInvalid() =>
            SerializationStatus.Invalid == Status ||
            (SerializationStatus.Dispatched != Status && !HasGeometry());
    }
}
