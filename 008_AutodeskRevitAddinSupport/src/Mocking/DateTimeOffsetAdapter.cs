/*
 * Implements IDateTimeOffset by reading the system clock in UTC on each get.
 */
using System;
using System.Diagnostics.CodeAnalysis;

namespace Autodesk.Revit.Addin.Support.Mocking
{
    [ExcludeFromCodeCoverage(Justification = "Concreted wrapper, no unit tests")]
    public class DateTimeOffsetAdapter : IDateTimeOffset
    {
        public DateTimeOffset UtcNow => DateTimeOffset.UtcNow;
    }
}
