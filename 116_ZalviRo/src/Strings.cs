/*
 * Turns user text into numbers. Diameter formulas replace the %D token with the named profile's
 * DSTV H1 value and are evaluated by DataTable.Compute. Spacing lists such as "1X100,2*50" are
 * split on commas, each count-and-length entry is expanded into repeated lengths in the drawing's
 * length unit, and zero or unreadable values are dropped with a message. Two builders produce
 * default text in that same spacing syntax, displayed in the current document's units.
 */
using Autodesk.AdvanceSteel.Profiles;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.DotNetRoots.DatabaseAccess;
using Microsoft.VisualBasic.CompilerServices;

using System;
using System.Collections.Generic;
using System.Data;
using System.Globalization;
using System.Linq;

namespace ZalviRo
{
    static class Strings
    {
        /// <summary>
        /// With H1 equal to 16, the formula "%D+20" becomes "16+20" and Compute returns 36. The
        /// invariant culture writes a decimal point, which the expression parser reads.
        /// </summary>
        public static double GetDiameterFromFormula(string Formula, string TheProfileName)
        {
            ProfileType TheProfileType = ProfilesManager.GetProfileType(new ProfileName(TheProfileName));
            Formula = Formula.Replace("%D", TheProfileType.GetDSTVValues().H1.ToString(CultureInfo.InvariantCulture));
            DataTable table = new DataTable();
            return Conversions.ToDouble(table.Compute(Formula, String.Empty));
        }
        public static double EvaluateTokenValues(string TokenisedString, string TheProfileName)
        {
            double Value = 0;
            // A plain number such as "50" is returned directly, parsed with the current culture;
            // anything that does not parse is treated as a formula.
            if (double.TryParse(TokenisedString, out Value) == false)
            {
                Value = GetDiameterFromFormula(TokenisedString, TheProfileName);
            }
            return Value;
        }

        public static string GetDiameterFromToken(string TokenisedString, string TheProfileName)
        {
            ProfileType TheProfileType = ProfilesManager.GetProfileType(new ProfileName(TheProfileName));
            // Returns the substituted text without evaluating it, and formats H1 with the current
            // culture.
            return TokenisedString.Replace("%D", TheProfileType.GetDSTVValues().H1.ToString());
        }

        public static List<double> GetSpacings(string SpacingsAsString)
        {
            List<double> RetSpacings = new List<double>();
            // A null string prints a message and yields an empty list.
            if (!(SpacingsAsString == null))
            {
                List<string> SpacingToArray = SpacingsAsString.Split(',').ToList();

                // The markers are tried in turn on the list as expanded so far. Lowercase and
                // uppercase x are separate passes, and entries with no marker pass through
                // untouched.
                FilterSpacingsByMask(ref SpacingToArray, '@');
                FilterSpacingsByMask(ref SpacingToArray, 'x');
                FilterSpacingsByMask(ref SpacingToArray, 'X');
                FilterSpacingsByMask(ref SpacingToArray, '*');

                // Joining and re-splitting flattens the entries that expansion turned into comma
                // lists, so "1X100,2*50" ends up as three separate entries.
                List<string> TheSpacings = string.Join(",", SpacingToArray.ToArray()).Split(',').ToList();
                TheSpacings.RemoveAll(zerostr => zerostr == "0");

                // Text that fails the invariant parse becomes 0, so the next step removes it along
                // with real zeros, and that removal triggers the warning below.
                List<double> DblSpacings = TheSpacings.ConvertAll(strvalue => { double ret; return double.TryParse(strvalue, NumberStyles.Float | NumberStyles.AllowThousands, CultureInfo.InvariantCulture, out ret) ? ret : 0; });

                // to avoid rounding issues the doubles are converted straight away
                int LstCountMinus = DblSpacings.Count;
                DblSpacings.RemoveAll(zerostr => zerostr == Convert.ToDouble("0"));

                int LstCountPlus = DblSpacings.Count;

                // Comparing the counts before and after the removal shows whether any entry was
                // zero or unreadable.
                if (LstCountMinus > LstCountPlus)
                {
                    AcadToolFunctions.PrintMessage(AstCrtlDb.Instance.readGUI_PRP(190062), true);
                }

                RetSpacings = DblSpacings;
            }
            else
            {
                AcadToolFunctions.PrintMessage(AstCrtlDb.Instance.readGUI_PRP(190063), true);
            }
            return RetSpacings;
        }

        public static void FilterSpacingsByMask(ref List<string> ListStr, char SearchChar)
        {
            // i is the search start. After a replacement it moves past that entry; after a removal
            // it stays put, because the next entry has shifted into that index. The loop ends when
            // no marker is found or i reaches the end.
            long i = 0;
            do
            {
                i = ListStr.FindIndex(Convert.ToInt32(i), s => s.Contains(Conversions.ToString(SearchChar)));
                if (i != -1)
                {
                    string InsertStringValue = "";
                    if (MultiplySpaces(ListStr[(int)i], SearchChar, ref InsertStringValue))
                    {
                        ListStr[(int)i] = InsertStringValue;
                        i += 1;
                    }
                    else
                    {
                        AcadToolFunctions.PrintMessage(AstCrtlDb.Instance.readGUI_PRP(190065) + ListStr[(int)i] + AstCrtlDb.Instance.readGUI_PRP(190066), true);
                        ListStr.RemoveAt((int)i);
                    }
                }
            } while (i < ListStr.Count && !(i == -1));
        }

        /// <summary>
        /// Only text with exactly one delimiter can succeed; any other split returns false and the
        /// caller removes the entry. The left part is the repeat count and the right part is a
        /// length that the document's length unit must accept.
        /// </summary>
        public static bool MultiplySpaces(string SpacingText, char Delimter, ref string InsertStringValue)
        {
            bool RetBool = false;
            var SplitterList = SpacingText.Split(Delimter).ToList();
            if (SplitterList.Count == 2)
            {
                UnitsSet ThisAdvanceStuffDB;
                using (OpenDatabase storageForDwgGeneral = DocumentManager.GetCurrentDocument().CurrentDatabase)
                {
                    ThisAdvanceStuffDB = storageForDwgGeneral.Units;
                    List<string> NewStrings = new List<string>();
                    int MultiplyValue = 0;
                    for (int i = 0; i <= SplitterList.Count - 1; i++)
                    {
                        string FinalU = SplitterList[i];
                        switch (i)
                        {
                            case 0:
                                {
                                    // A count that is not an integer, such as "1.5", leaves
                                    // MultiplyValue at 0, so the join gives an empty string that
                                    // later parses as 0 and is dropped. A negative count makes
                                    // Enumerable.Repeat throw.
                                    int.TryParse(FinalU, out MultiplyValue);
                                    break;
                                }

                            case 1:
                                {
                                    if (ThisAdvanceStuffDB.GetUnit(Unit.eUnitType.kLength).IsValid(FinalU))
                                    {
                                        // The value is written with the invariant culture so that
                                        // GetSpacings parses it back with that same culture.
                                        string InstringValue = ThisAdvanceStuffDB.GetUnit(Unit.eUnitType.kLength).GetDoubleValue(FinalU).ToString(CultureInfo.InvariantCulture);
                                        InsertStringValue = string.Join(",", Enumerable.Repeat(InstringValue, MultiplyValue).ToArray());
                                        RetBool = true;
                                        MultiplyValue = 0;
                                    }
                                    else
                                    {
                                        InsertStringValue = "0";
                                        AcadToolFunctions.PrintMessage(AstCrtlDb.Instance.readGUI_PRP(190064), true);
                                    }

                                    break;
                                }
                        }
                    }
                }
            }

            return RetBool;
        }

        /// <summary>
        /// Builds "1X" with 100 and "2*" with 50, each length shown through the document's
        /// length-unit display, in the syntax that GetSpacings expands.
        /// </summary>
        public static string LoadSpacingDefaultsTBBasedOnUnits()
        {
            string RetString = "";
            UnitsSet ThisAdvanceStuffDB;
            using (OpenDatabase storageForDwgGeneral = DocumentManager.GetCurrentDocument().CurrentDatabase)
            {
                ThisAdvanceStuffDB = storageForDwgGeneral.Units;
                RetString = RetString + "1X" + ThisAdvanceStuffDB.GetUnit(Unit.eUnitType.kLength).GetDisplayString(Conversions.ToDouble("100"), false, false, false);
                RetString += ",";
                RetString = RetString + "2*" + ThisAdvanceStuffDB.GetUnit(Unit.eUnitType.kLength).GetDisplayString(Conversions.ToDouble("50"), false, false, false);
            }
            return RetString;
        }

        /// <summary>
        /// Works like the builder above, with a single entry of one repetition of 250.
        /// </summary>
        public static string LoadSpacingDefaultsWBasedOnUnits()
        {
            string RetString = "";
            UnitsSet ThisAdvanceStuffDB;
            using (OpenDatabase storageForDwgGeneral = DocumentManager.GetCurrentDocument().CurrentDatabase)
            {
                ThisAdvanceStuffDB = storageForDwgGeneral.Units;
                RetString = RetString + "1*" + ThisAdvanceStuffDB.GetUnit(Unit.eUnitType.kLength).GetDisplayString(Conversions.ToDouble("250"), false, false, false);
            }
            return RetString;
        }
    }
}
