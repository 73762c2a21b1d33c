/*
 * Wraps host UI selection and database lookups for the rest of the library. Each Select helper
 * clears the UI class filter, adds the accepted class types and runs the matching acquire call. By
 * default it turns a failure status into a COMException through ThrowExceptionAppropriate; the
 * status code is returned either way. The GetDefault overloads and the numeric command-prompt
 * overload read values or GUI strings through a fresh OdbcUtils from DatabaseUtilities. The
 * string-keyed GetDefault forms first split a "C<class>_<name>" key with
 * GetClassAndNameFromString.
 */
using System;
using System.Linq;
using System.Runtime.InteropServices;
using Microsoft.VisualBasic;
using Microsoft.VisualBasic.CompilerServices;

namespace ASBaseLibrary
{
    public class GeneralHelpers
    {
        public GeneralHelpers()
        {
        }


        /// <summary>
        /// The filter is cleared first so that classes accepted by an earlier selection do not
        /// carry over. The picked objects come back through SelectObject. The status is returned
        /// even when ThrowException is false, so callers can handle a cancel themselves.
        /// </summary>
        public static AstSTEELAUTOMATIONLib.eUIErrorCodes SelectMultipleObjects(ref AstSTEELAUTOMATIONLib.AstUI pAstUI, ref AstSTEELAUTOMATIONLib.eClassType SelectClassType, ref AstSTEELAUTOMATIONLib.AstObjectsArr SelectObject, int PromptNo, bool ThrowException = true)
        {
            AstSTEELAUTOMATIONLib.eUIErrorCodes SelectMultipleObjectsUIErrorCodes = default;

            pAstUI.ClearClassFilter();
            pAstUI.GetClassFilter().AppendAcceptedClass(SelectClassType);

            SelectObject = pAstUI.AcquireMultipleObjects(PromptNo, out SelectMultipleObjectsUIErrorCodes);

            if (ThrowException)
                ThrowExceptionAppropriate(SelectMultipleObjectsUIErrorCodes);

            return SelectMultipleObjectsUIErrorCodes;
        }

        /// <summary>
        /// Follows the same clear, filter, acquire and check sequence as SelectMultipleObjects, but
        /// for a single object.
        /// </summary>
        public static AstSTEELAUTOMATIONLib.eUIErrorCodes SelectSingleObject(ref AstSTEELAUTOMATIONLib.AstUI pAstUI, ref AstSTEELAUTOMATIONLib.eClassType SelectClassType, ref AstSTEELAUTOMATIONLib.IAstObject SelectObject, int PromptNo, bool ThrowException = true)
        {
            AstSTEELAUTOMATIONLib.eUIErrorCodes SelectSingleObjectUIErrorCodes = default;

            pAstUI.ClearClassFilter();
            pAstUI.GetClassFilter().AppendAcceptedClass(SelectClassType);

            SelectObject = pAstUI.AcquireSingleObject(PromptNo, out SelectSingleObjectUIErrorCodes);

            if (ThrowException)
                ThrowExceptionAppropriate(SelectSingleObjectUIErrorCodes);
            return SelectSingleObjectUIErrorCodes;
        }

        /// <summary>
        /// Besides the object, the acquire call reports through beamEnd which end of the beam was
        /// picked.
        /// </summary>
        public static AstSTEELAUTOMATIONLib.eUIErrorCodes SelectSingleBeamWihtEnd(ref AstSTEELAUTOMATIONLib.AstUI pAstUI, ref AstSTEELAUTOMATIONLib.eClassType SelectClassType, ref AstSTEELAUTOMATIONLib.IAstObject SelectObject, ref AstSTEELAUTOMATIONLib.eBeamEnd beamEnd, int PromptNo, bool ThrowException = true)
        {
            AstSTEELAUTOMATIONLib.eUIErrorCodes SelectSingleObjectUIErrorCodes = default;

            pAstUI.ClearClassFilter();
            pAstUI.GetClassFilter().AppendAcceptedClass(SelectClassType);

            SelectObject = pAstUI.AcquireBeamWithEnd(PromptNo, out SelectSingleObjectUIErrorCodes, out beamEnd);

            if (ThrowException)
                ThrowExceptionAppropriate(SelectSingleObjectUIErrorCodes);
            return SelectSingleObjectUIErrorCodes;
        }

        /// <summary>
        /// Both classes are appended to the cleared filter, so an object of either type can be
        /// picked.
        /// </summary>
        public static AstSTEELAUTOMATIONLib.eUIErrorCodes SelectSingleObjectWithTwoFilter(
            ref AstSTEELAUTOMATIONLib.AstUI pAstUI,
            ref AstSTEELAUTOMATIONLib.eClassType SelectClassType1,
            ref AstSTEELAUTOMATIONLib.eClassType SelectClassType2,
            ref AstSTEELAUTOMATIONLib.IAstObject SelectObject,
            int PromptNo, bool ThrowException = true)
        {
            AstSTEELAUTOMATIONLib.eUIErrorCodes SelectSingleObjectUIErrorCodes = default;

            pAstUI.ClearClassFilter();
            pAstUI.GetClassFilter().AppendAcceptedClass(SelectClassType1);
            pAstUI.GetClassFilter().AppendAcceptedClass(SelectClassType2);

            SelectObject = pAstUI.AcquireSingleObject(PromptNo, out SelectSingleObjectUIErrorCodes);

            if (ThrowException)
                ThrowExceptionAppropriate(SelectSingleObjectUIErrorCodes);
            return SelectSingleObjectUIErrorCodes;
        }

        /// <summary>
        /// All three classes are appended to the cleared filter, so an object of any one of the
        /// three types is accepted.
        /// </summary>
        public static AstSTEELAUTOMATIONLib.eUIErrorCodes SelectSingleObjectWithThreeFilter(
            ref AstSTEELAUTOMATIONLib.AstUI pAstUI,
            ref AstSTEELAUTOMATIONLib.eClassType SelectClassType1,
            ref AstSTEELAUTOMATIONLib.eClassType SelectClassType2,
            ref AstSTEELAUTOMATIONLib.eClassType SelectClassType3,
            ref AstSTEELAUTOMATIONLib.IAstObject SelectObject,
            int PromptNo, bool ThrowException = true)
        {
            AstSTEELAUTOMATIONLib.eUIErrorCodes SelectSingleObjectUIErrorCodes = default;

            pAstUI.ClearClassFilter();
            pAstUI.GetClassFilter().AppendAcceptedClass(SelectClassType1);
            pAstUI.GetClassFilter().AppendAcceptedClass(SelectClassType2);
            pAstUI.GetClassFilter().AppendAcceptedClass(SelectClassType3);

            SelectObject = pAstUI.AcquireSingleObject(PromptNo, out SelectSingleObjectUIErrorCodes);

            if (ThrowException)
                ThrowExceptionAppropriate(SelectSingleObjectUIErrorCodes);
            return SelectSingleObjectUIErrorCodes;
        }

        /// <summary>
        /// Each listed failure status throws a COMException. The message is a GUI string, and the
        /// error code is fixed per status: cancel 909999, error 909998, truncated input 909997, no
        /// result 909995, rejected 909994. kUIKwd and any status not listed return normally, so the
        /// caller carries on.
        /// </summary>
        public static void ThrowExceptionAppropriate(AstSTEELAUTOMATIONLib.eUIErrorCodes OutErrCode)
        {
            // A utilities object is created on every call, even when the status needs no message.
            DSCODBCCOMLib.OdbcUtils odbcUtilities = new DSCODBCCOMLib.OdbcUtils();
            switch (OutErrCode)
            {
                case AstSTEELAUTOMATIONLib.eUIErrorCodes.kUICancel:
                    {
                        throw new System.Runtime.InteropServices.COMException(odbcUtilities.GetGUIString(83301), 909999);
                    }

                case AstSTEELAUTOMATIONLib.eUIErrorCodes.kUIError:
                    {
                        throw new System.Runtime.InteropServices.COMException(odbcUtilities.GetGUIString(83302), 909998);
                    }

                case AstSTEELAUTOMATIONLib.eUIErrorCodes.kUIInputTruncated:
                    {
                        throw new System.Runtime.InteropServices.COMException(odbcUtilities.GetGUIString(83303), 909997);
                    }
                case AstSTEELAUTOMATIONLib.eUIErrorCodes.kUINoResult:
                    {
                        throw new System.Runtime.InteropServices.COMException(odbcUtilities.GetGUIString(83305), 909995);
                    }

                case AstSTEELAUTOMATIONLib.eUIErrorCodes.kUIRejected:
                    {
                        throw new System.Runtime.InteropServices.COMException(odbcUtilities.GetGUIString(83306), 909994);
                    }
                case AstSTEELAUTOMATIONLib.eUIErrorCodes.kUIKwd:
                    {
                        break;
                    }
            }
        }

        /// <summary>
        /// Each read creates a new OdbcUtils; nothing is cached between calls.
        /// </summary>
        public static DSCODBCCOMLib.OdbcUtils DatabaseUtilities
        {
            get
            {
                return new DSCODBCCOMLib.OdbcUtils();
            }
        }

        /// <summary>
        /// The class enum is passed to the database as its integer value.
        /// </summary>
        public static double GetDefaultDouble(AstSTEELAUTOMATIONLib.eClassType DefaultClass, string DefaultName)
        {
            return DatabaseUtilities.GetDefaultDouble((int)DefaultClass, DefaultName);
        }

        /// <summary>
        /// The catch only rethrows, so a malformed key or a failed lookup reaches the caller as the
        /// original exception.
        /// </summary>
        public static double GetDefaultDouble(string ColumnKey)
        {
            double result;
            try
            {
                int DefaultClass;
                string DefaultName;
                GetClassAndNameFromString(ColumnKey, out DefaultClass, out DefaultName);
                result = DatabaseUtilities.GetDefaultDouble(DefaultClass, DefaultName);
            }

            catch (Exception)
            {
                throw;
            }

            return result;
        }

        public static int GetDefaultInteger(AstSTEELAUTOMATIONLib.eClassType DefaultClass, string DefaultName)
        {
            return DatabaseUtilities.GetDefaultInt((int)DefaultClass, DefaultName);
        }

        /// <summary>
        /// Parses the key the same way as GetDefaultDouble(string), then reads an integer default.
        /// </summary>
        public static int GetDefaultInteger(string ColumnKey)
        {
            int result;
            try
            {
                int DefaultClass;
                string DefaultName;
                GetClassAndNameFromString(ColumnKey, out DefaultClass, out DefaultName);
                result = DatabaseUtilities.GetDefaultInt(DefaultClass, DefaultName);
            }

            catch (Exception)
            {
                throw;
            }

            return result;
        }

        public static string GetDefaultString(AstSTEELAUTOMATIONLib.eClassType DefaultClass, string DefaultName)
        {
            return DatabaseUtilities.GetDefaultString((int)DefaultClass, DefaultName);
        }

        /// <summary>
        /// Parses the key the same way as GetDefaultDouble(string), then reads a string default.
        /// </summary>
        public static string GetDefaultString(string ColumnKey)
        {
            string result;
            try
            {
                int DefaultClass;
                string DefaultName;
                GetClassAndNameFromString(ColumnKey, out DefaultClass, out DefaultName);
                result = DatabaseUtilities.GetDefaultString(DefaultClass, DefaultName);
            }

            catch (Exception)
            {
                throw;
            }

            return result;
        }

        /// <summary>
        /// Expects a key of the form "C", then the class number, then "_", then the name. Any
        /// format failure throws and is passed straight to the caller.
        /// </summary>
        private static void GetClassAndNameFromString(string FromString, out int DefaultClass, out string DefaultName)
        {
            try
            {
                // check that prefix is C
                if ((Strings.Left(FromString, 1) ?? "") != "C")
                    throw new Exception("Invalid format of ColumnKey");

                // check for an underscore that separates the class id from the name - position
                int NamePos = Strings.InStr(FromString, "_");
                // InStr is 1-based and returns 0 when no underscore exists, so that case fails
                // here. An underscore in the last position is also rejected, because it would
                // leave an empty name.
                if (NamePos < 1 | NamePos == Strings.Len(FromString))
                    throw new Exception("Invalid format of ColumnKey");

                // get the numeric part of the string and convert to a number
                DefaultClass = Conversions.ToInteger(Strings.Mid(FromString, 2, checked(NamePos - 2)));
                // Mid takes the text between the "C" and the underscore, and Right takes
                // everything after the underscore. For "C12_Width", NamePos is 4 and the length is
                // 9, giving class "12", converted to 12, and a 5-character name, "Width". A
                // non-numeric class part such as "Cx_Width" makes the integer conversion throw.
                DefaultName = Strings.Right(FromString, checked(Strings.Len(FromString) - NamePos));
            }

            catch (Exception)
            {
                throw;
            }

        }

        /// <summary>
        /// Null or empty names, and names that already contain a dot, are returned unchanged.
        /// "Bolts" becomes "AstorRules.Bolts", while "Other.Bolts" stays as it is.
        /// </summary>
        public static string AddAstorRulesDSNToTableName(string TableName)
        {
            string result = TableName;
            if ((TableName ?? "") != "" && !TableName.Contains("."))
            {
                result = "AstorRules." + TableName;
            }

            return result;
        }

        /// <summary>
        /// The checked cast throws an OverflowException when the prompt number does not fit in an
        /// int.
        /// </summary>
        public static void AsBaseAcadCommandPrompt(long GUIPromptNumber)
        {
            // code to write initial prompt to the autocad command line window
            dynamic ThisAcadApp = ActiveObject.Get("AutoCAD.Application");
            // Nothing is written when no running AutoCAD application object is obtained.
            if (ThisAcadApp is object)
            {
                // With the extra break added on the next line, the text is written after two line
                // breaks and followed by one.
                string pstr = "\r\n" + DatabaseUtilities.GetGUIString(checked((int)GUIPromptNumber)) + "\r\n";
                ThisAcadApp.ActiveDocument.Utility.Prompt("\r\n" + pstr);
            }
        }

        /// <summary>
        /// Behaves like the numeric overload but writes the given text directly, with no database
        /// lookup.
        /// </summary>
        public static void AsBaseAcadCommandPrompt(string Prompt)
        {
            // code to write initial prompt to the autocad command line window
            dynamic ThisAcadApp = ActiveObject.Get("AutoCAD.Application");
            if (ThisAcadApp is object)
            {
                string pstr = "\r\n" + Prompt + "\r\n";
                ThisAcadApp.ActiveDocument.Utility.Prompt("\r\n" + pstr);
            }
        }
    }

}
