/*
 * Orders strings as Windows Explorer does by calling the shell's StrCmpLogicalW, which compares
 * digit runs by numeric value, so "file2" sorts before "file10".
 */
using System.Collections.Generic;
using System.Runtime.InteropServices;

namespace Autodesk.Revit.GeneratedUi.Dialogs {
    internal class NaturalSortComparer : IComparer<string> {
        [DllImport("shlwapi.dll", CharSet = CharSet.Unicode)]
        private static extern int StrCmpLogicalW(string x, string y);

        public int Compare(string x, string y) {
#pragma warning disable CA1416
            return StrCmpLogicalW(x, y);
#pragma warning restore CA1416
        }
    }
}
