using System.Collections.Generic;
using Autodesk.AutoCAD.DatabaseServices;
using AcadPoint3d = Autodesk.AutoCAD.Geometry.Point3d;
using CoreApplication = Autodesk.AutoCAD.ApplicationServices.Core.Application;

namespace BellaZo
{
    /// <summary>
    /// Command-line messages and the CAD-database helpers the post and bend blocks are built with.
    /// </summary>
    public static class DebugUtilities
    {
        /// <summary>Writes to the active document's command line (standard error when none is open).</summary>
        public static void PrintMessage(string MessageNote, bool AddCarrageReturn = false)
        {
            string text = MessageNote + (AddCarrageReturn ? "\r\n" : "");
            var doc = CoreApplication.DocumentManager.MdiActiveDocument;
            if (doc != null)
            {
                doc.Editor.WriteMessage(text);
            }
            else
            {
                System.Console.Error.Write(text);
            }
        }

        /// <summary>True when the working database has a block of that name; BlockID is then its id.</summary>
        public static bool IsBlockNameExist(string BlockName, ref ObjectId BlockID)
        {
            Database db = HostApplicationServices.WorkingDatabase;
            BlockTable table = db.BlockTableId.GetObject(OpenMode.ForRead) as BlockTable;
            if (table == null || string.IsNullOrEmpty(BlockName) || !table.Has(BlockName))
            {
                return false;
            }
            BlockID = table[BlockName];
            return true;
        }

        public static ObjectId AddDBPoint(ref Transaction CurTrans, ref BlockTableRecord Space, AcadPoint3d Point)
        {
            DBPoint point = new DBPoint(Point);
            ObjectId id = Space.AppendEntity(point);
            CurTrans.AddNewlyCreatedDBObject(point, true);
            return id;
        }

        /// <summary>A ball of the radius at the point (the rail bore through it is not modelled).</summary>
        public static ObjectId AddSphere(ref Transaction CurTrans, ref BlockTableRecord Space, AcadPoint3d Center, double Radius, double RailDiameter, double Angle, double Adjustment, bool TopRail)
        {
            Solid3d ball = new Solid3d();
            ball.CreateSphere(Radius);
            ball.Position = Center;
            ObjectId id = Space.AppendEntity(ball);
            CurTrans.AddNewlyCreatedDBObject(ball, true);
            return id;
        }

        /// <summary>The entities of the named block of the working database; empty when there is none.</summary>
        public static List<ObjectId> spBlockOIDS(string BlockName)
        {
            var ids = new List<ObjectId>();
            ObjectId blockId = ObjectId.Null;
            if (IsBlockNameExist(BlockName, ref blockId))
            {
                BlockTableRecord block = (BlockTableRecord)blockId.GetObject(OpenMode.ForRead);
                foreach (ObjectId id in block)
                {
                    ids.Add(id);
                }
            }
            return ids;
        }
    }
}
