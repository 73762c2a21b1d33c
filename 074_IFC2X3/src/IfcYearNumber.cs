using System;

namespace IFC2X3
{
	/// <summary>
	/// Integer year wrapper; unlike the real measures, values are stored without any rounding or
	/// conversion.
	/// </summary>
	public class IfcYearNumber : EbInstanceModel.INTEGER
	{
        public IfcYearNumber() { }


         /// <summary>
        /// Convert int to IfcYearNumber
        /// </summary>
         public static implicit operator IfcYearNumber(int value)
        {
             return new IfcYearNumber() { Value = value};
        }

        /// <summary>
        /// Convert IfcYearNumber to int
        /// </summary>
        public static implicit operator int(IfcYearNumber obj)
        {
            return obj.Value;
        }
	}	
}
