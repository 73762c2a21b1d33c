namespace AnalyticalAutomation.Utilities
{
    /// <summary>
    /// Enumerator to specify if and what sort of element inflation shall occur.
    /// </summary>
    internal enum InflateType
    {
        /// <summary>
        /// Do not inflate.
        /// </summary>
        None = 0,

        /// <summary>
        /// Inflates by a factor towards left and towards right.
        /// </summary>
        LeftRight = 1,

        /// <summary>
        /// Inflates the top side by a factor.
        /// </summary>
        TopOnly = 2,

        /// <summary>
        /// Inflates all sides by a factor while keeping the middle point of the bounds.
        /// </summary>
        AllSides = 3,

        /// <summary>
        /// Inflates all sides by a factor at certain increments.
        /// </summary>
        AllAround = 4,

        /// <summary>
        /// Inflates all around by a factor only towards the top side.
        /// </summary>
        AllAroundTop = 5,

        /// <summary>
        /// Inflates the bottom side by a factor.
        /// </summary>
        BottomOnly = 6
    }
}
