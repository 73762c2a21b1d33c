/*
 * Reads the current Advance Steel document's length unit and formats values with it, with or
 * without separators.
 */
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.DotNetRoots;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.DotNetRoots.Grid;
using Autodesk.AutoCAD.DatabaseServices;

namespace AsToFabtrol
{
    class UnitsConvertor
    {
        public Unit GetModelUnits()
        {
            //Access to  units of current document
            DatabaseUnits unitsDB = DocumentManager.GetCurrentDocument().CurrentDatabase.Units;
            Unit unitLen = unitsDB.GetUnit(Unit.eUnitType.kLength);
            return unitLen;
        }
        

        /// <summary>
        /// The symbol must exactly match one of three strings; any other symbol yields false. The
        /// non-short-circuit "|" evaluates all three comparisons.
        /// </summary>
        public bool IsImperial(Unit unitLen)
        {
            bool isimperial = false;
            if (unitLen.Symbol == "in." | unitLen.Symbol == "ft" | unitLen.Symbol == "ml")
            {
                isimperial = true;
            }
            return isimperial;
        }
        /// <summary>
        /// Unit settings are read again on each call, so output follows whichever document is
        /// current.
        /// </summary>
        public string UnitConv(double val)
        {
            var unitLen = GetModelUnits();
            return unitLen.GetDisplayString(val, true, true, false, false, '-', false, false);
        }
        /// <summary>
        /// bConvertFeetToInch is passed straight through to GetDisplayString, and the separator
        /// flags are off.
        /// </summary>
        public string UnitConvNoSeparator(double val, bool bConvertFeetToInch = false)
        {
            var unitLen = GetModelUnits();
            return unitLen.GetDisplayString(val, false, false, bConvertFeetToInch);
        }
    }
}
