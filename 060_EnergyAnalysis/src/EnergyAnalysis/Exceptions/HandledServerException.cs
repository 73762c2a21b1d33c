using System;

namespace EnergyAnalysis.Exceptions
{
    /// <summary>An error answer of the analysis server that the add-in reports itself.</summary>
    public class HandledServerException : Exception
    {
        public HandledServerException(string message) : base(message)
        {
        }
    }
}
