/*
 * Wraps a list of external applications in a native vector of 8-byte handle slots and walks that
 * vector forward or in reverse. The constructor fills m_pContainer through
 * Module1.NewHandleVector. Size reads the vector's begin and end words. Each iterator keeps its
 * own slot address in m_pIterator, which the first MoveNext call creates.
 */
using System;
using System.Collections;

namespace Autodesk.Revit.UI
{
    public partial class ExternalApplicationArray
    {
        /// <summary>A read-only array over the applications given, held in a native vector of handle slots.</summary>
        internal unsafe ExternalApplicationArray(IList applications) : base(0)
        {
            m_pContainer = Module1.NewHandleVector(applications);
            // IsReadOnly reports this flag, so an array built from an IList reads as read-only.
            m_isReadOnly = true;
        }

        public override bool IsReadOnly => m_isReadOnly;

        /// <summary>The number of applications: the native vector's length in 8-byte slots.</summary>
        public virtual unsafe int Size
        {
            get
            {
                long* vector = (long*)container();
                // vector[0] holds the begin address and vector[1] the end address. For example,
                // begin 0x1000 and end 0x1018 give 24 / 8 = 3.
                return (int)((vector[1] - vector[0]) / 8);
            }
        }

        public virtual bool IsEmpty => Size == 0;
    }

    public abstract partial class ExternalApplicationArrayIterator
    {
        private protected ExternalApplicationArrayIterator(ExternalApplicationArray container) : base(0)
        {
            m_pContainer = container;
        }

        /// <summary>Moves to the next application; false once past the last.</summary>
        public virtual bool MoveNext()
        {
            // The first call only places the iterator on its starting slot and must not advance as
            // well, or one application would be skipped.
            if (!hasIterator())
            {
                newIterator();
                // For an empty vector the start is already the end, so this first call returns
                // false.
                return !atEnd();
            }
            return incrementIterator();
        }

        private protected abstract bool atEnd();
    }

    internal partial class ExternalApplicationArrayIteratorForward
    {
        private protected override unsafe bool hasIterator() => m_pIterator != null;

        private protected override unsafe void newIterator()
        {
            // The position starts at the begin address, read from the container's first word.
            m_pIterator = (std70.bfq*)Module1.@new(8);
            *(long*)m_pIterator = *(long*)container();
        }

        /// <summary>
        /// The forward walk stops once the position reaches or passes the end address.
        /// </summary>
        private protected override unsafe bool atEnd() => *(long*)m_pIterator >= ((long*)container())[1];

        private protected override unsafe bool incrementIterator()
        {
            *(long*)m_pIterator += 8;
            return !atEnd();
        }

        private protected override unsafe IExternalApplication fromIterator() => Module1.oha(*(long*)m_pIterator) as IExternalApplication;
    }

    internal partial class ExternalApplicationArrayIteratorReverse
    {
        private protected override unsafe bool hasIterator() => m_pIterator != null;

        /// <summary>The reverse iterator stands one slot past the one it reads, as the native reverse iterator does.</summary>
        private protected override unsafe void newIterator()
        {
            m_pIterator = (std.bfr*)Module1.@new(8);
            *(long*)m_pIterator = ((long*)container())[1];
        }

        /// <summary>
        /// With three slots, the reverse position runs end, end-8, end-16, then end-24 equals
        /// begin, so MoveNext answers true three times.
        /// </summary>
        private protected override unsafe bool atEnd() => *(long*)m_pIterator == *(long*)container();

        private protected override unsafe bool incrementIterator()
        {
            *(long*)m_pIterator -= 8;
            return !atEnd();
        }
    }
}
