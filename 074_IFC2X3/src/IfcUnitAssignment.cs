/*
 * Writes a unit assignment as one P21 record: the upper-cased runtime type name, then the Units
 * list inside parentheses.
 */
using System;
using System.Collections.Generic;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcUnitAssignment : EbInstanceModel.P21Instance
    {
        #region Attributes
        #region Units
        /// <summary>
        /// Attribute Units : LIST [1:?] OF IfcUnit
        /// </summary>
        [EbInstanceModel.Immediate]
        public List<IfcUnit> Units;
        #endregion
        #endregion


        public override void WriteToP21(System.IO.StreamWriter p21File)
        {
            // write the class
            p21File.Write(this.GetType().Name.ToUpper());
            p21File.Write("(");
            // Units goes straight to the list's own WriteToP21, so this method never chooses a $
            // or * marker for it.
            Units.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
