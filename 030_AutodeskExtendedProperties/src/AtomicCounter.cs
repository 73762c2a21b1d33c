using System.Threading;

namespace Autodesk.ExtendedProperties
{
    /// <summary>
    /// Allows Thread safe interactions with a counter
    /// </summary>
    internal sealed class AtomicCounter
    {
        #region Member Variables
        /// <summary>
        /// Touched only through Interlocked calls, so concurrent increments and decrements never
        /// lose an update.
        /// </summary>
        private long m_value;
        #endregion

        #region Internal Methods
        /// <summary>
        /// Increments the value of the counter atomically
        /// </summary>
        /// <returns>The value after incrementing the counter</returns>
        internal long Increment()
        {
            return Interlocked.Increment(ref m_value);
        }

        /// <summary>
        /// Decrements the value of the counter atomically
        /// </summary>
        /// <returns>The value after decrementing the counter</returns>
        internal long Decrement()
        {
            return Interlocked.Decrement(ref m_value);
        }

        /// <summary>
        /// Increments the value of the counter of the given amount
        /// </summary>
        /// <param name="amount">The amount you want to add from the counter</param>
        /// <returns>The value after incrementing the counter</returns>
        internal long Increment(long amount)
        {
            return Interlocked.Add(ref m_value, amount);
        }

        /// <summary>
        /// Decrements the value of the counter of the given amount
        /// </summary>
        /// <param name="amount">The amount you want to subtract from the counter</param>
        /// <returns>The value after decrementing the counter</returns>
        internal long Decrement(long amount)
        {
            // Negating the amount keeps the subtraction in the same single atomic add; negating
            // long.MinValue overflows back to itself and would add instead of subtract.
            return this.Increment(-amount);
        }

        internal long GetValue()
        {
            // Reading through Interlocked keeps 64-bit reads whole on 32-bit processes, where a
            // plain long read can tear.
            return Interlocked.Read(ref m_value);
        }
        #endregion
    }
}
