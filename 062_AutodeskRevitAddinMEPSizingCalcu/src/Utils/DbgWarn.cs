/*
 * Posts debug warnings through Application.PostInHouseDbgWarn. Each message is prefixed with the
 * calling member's name in brackets, which the compiler supplies through CallerMemberName.
 */
using Autodesk.Revit.ApplicationServices;
using System.Runtime.CompilerServices;

namespace Autodesk.Revit.Addin.MEPSizingCalculator.Utils
{
	internal static class DbgWarn
	{
		/// <summary>
		/// Posts the warning with the caller's file and line, then returns fallback unchanged, so
		/// the call can replace a plain return of a default value; name and date are passed through
		/// as given, empty by default.
		/// </summary>
		internal static T AndReturn<T>(
			T fallback,
			string message,
			string name = "",
			string date = "",
			[CallerMemberName] string caller = "",
			[CallerFilePath] string file = "",
			[CallerLineNumber] int line = 0)
		{
			Application.PostInHouseDbgWarn("[" + caller + "] " + message, name, date, line, file);
			return fallback;
		}

		/// <summary>Posts a debug warning.</summary>
		internal static void Message(string message, [CallerMemberName] string caller = "") =>
			Application.PostInHouseDbgWarn("[" + caller + "] " + message);

		/// <summary>Posts a debug warning for a state the code never expects.</summary>
		internal static void Impossible(string message, [CallerMemberName] string caller = "") =>
			Application.PostInHouseDbgWarn("[" + caller + "] impossible: " + message);
	}
}
