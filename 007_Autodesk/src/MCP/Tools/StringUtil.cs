/*
 * Static helpers that detect, strip or replace characters from a forbidden set in a string; each
 * has an overload that falls back to the InvalidCharacters constant. Null or empty input, or an
 * empty forbidden set, short-circuits without scanning.
 */
using System;
using System.Text;
namespace Autodesk.MCP.Tools;
public static class StringUtil {
		const string InvalidCharacters = ".\\/:*?\"<>|";
public static bool HasInvalidCharacters(string str, string invalidCharacters)
		{
			// Null or empty arguments yield false instead of throwing.
			if (String.IsNullOrEmpty( str ) || String.IsNullOrEmpty( invalidCharacters )) {
				return false;
			}
			return str.IndexOfAny( invalidCharacters.ToCharArray() ) >= 0;
		}

		public static bool HasInvalidCharacters( string str)
		{
			return HasInvalidCharacters( str, InvalidCharacters);
		}

		public static string RemoveInvalidCharacters( string str, string invalidCharacters)
		{
			if (String.IsNullOrEmpty( str ) || String.IsNullOrEmpty( invalidCharacters )) {
				// A null str comes back as an empty string, while an empty forbidden set returns
				// str unchanged.
				return str ?? String.Empty;
			}
			StringBuilder sb = new StringBuilder(str.Length);

			for (int i = 0; i < str.Length; i++) {
				if (invalidCharacters.IndexOf( str[i] ) < 0) {
					sb.Append( str[i] );
				}
			}
			return sb.ToString();
		}

		public static string RemoveInvalidCharacters( string str)
		{
			return RemoveInvalidCharacters( str, InvalidCharacters);
		}

		public static string ReplaceInvalidCharacters( string str, char replace, string invalidCharacters)
		{
			if (String.IsNullOrEmpty( str ) || String.IsNullOrEmpty( invalidCharacters )) {
				return str ?? String.Empty;
			}
			StringBuilder sb = new StringBuilder(str.Length );

			int len = str.Length;
			for (int i = 0; i < len; i++) {
				if (invalidCharacters.IndexOf( str[i] ) >= 0) {
					// A colon between a non-space and a space gets a space placed before its
					// replacement, so "Floor: 2" with '-' becomes "Floor - 2" instead of "Floor-
					// 2".
					if (i > 0 && i < (len - 1) && str[i] == ':' && str[i - 1] != ' ' && str[i + 1] == ' ') {
						sb.Append( ' ' );
					}
					sb.Append( replace );
				}
				else {
					sb.Append( str[i] );
				}
			}
			return sb.ToString();
		}

		public static string ReplaceInvalidCharacters( string str, char replace)
		{
			return ReplaceInvalidCharacters( str, replace, InvalidCharacters);
		}

		public static string ReplaceInvalidCharactersWithDash( string str, string invalidCharacters)
		{
			return ReplaceInvalidCharacters( str, '-', invalidCharacters);
		}

		public static string ReplaceInvalidCharactersWithDash( string str)
	{
		// Uses the default InvalidCharacters set, so each forbidden character becomes '-'.
		return ReplaceInvalidCharacters( str, '-');
	}
}
