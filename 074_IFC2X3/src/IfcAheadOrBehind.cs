/*
 * Two-value enumeration held as shared singletons; writing one emits its name between dots, so
 * BEHIND becomes .BEHIND.
 */
using System;
using System.IO;

namespace IFC2X3
{
    public class IfcAheadOrBehind : EbInstanceModel.BaseType
    {
        private readonly String ename;
        /// <summary>
        /// Private, so AHEAD and BEHIND stay the only instances.
        /// </summary>
        private IfcAheadOrBehind(String enumName) { ename = enumName; }

        public static readonly IfcAheadOrBehind AHEAD = new IfcAheadOrBehind("AHEAD");
        public static readonly IfcAheadOrBehind BEHIND = new IfcAheadOrBehind("BEHIND");


        public override void WriteToP21(System.IO.StreamWriter writer)
        {
            writer.Write($".{ename}.");
        }        
    }
}
