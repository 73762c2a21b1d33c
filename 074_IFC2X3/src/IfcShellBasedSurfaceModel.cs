/*
 * Serializes a shell-based surface model as a one-value Part 21 record. Its sole value is the
 * shell list, written by the list extension with no $ or * check.
 */
using System;
using System.Collections.Generic;
using System.IO;
using EbInstanceModel;

namespace IFC2X3
{
    public class IfcShellBasedSurfaceModel : IfcGeometricRepresentationItem
    {
        [ImmediateAttribute]
        public List<IfcShell> SbsmBoundary;

        public IfcShellBasedSurfaceModel()
        {
        }

        public override void WriteToP21(StreamWriter p21File)
        {
            p21File.Write(GetType().Name.ToUpper());
            p21File.Write("(");
            SbsmBoundary.WriteToP21(p21File);
            p21File.Write(")");
        }
    }
}
