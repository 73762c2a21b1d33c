/*
 * Abstract base for posted messages; only derived classes can construct it or set its TypeId.
 */
using System;

namespace Autodesk.Revit.ApplicationExtensions
{
    public abstract class InternalMessage
    {
        public Guid TypeId { get; protected set; }

        protected InternalMessage() { }
    }
}
