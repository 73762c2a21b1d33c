using Autodesk.AutoCAD.DatabaseServices;
using Microsoft.VisualBasic;
using Autodesk.AutoCAD.EditorInput;
using Autodesk.AutoCAD.Geometry;
using System;
using System.Collections.Generic;
using System.IO;
using Autodesk.AutoCAD.ApplicationServices;
using OpenMode = Autodesk.AutoCAD.DatabaseServices.OpenMode;

namespace ZalviRo
{
    public sealed class AcadToolFunctions
    {
        public const bool InDebugMode = false;
        public static void PrintMessage(string MessageNote, bool AddCarrageReturn = false)
        {
            // Appends the carriage return only when asked, so callers that build one line from
            // several messages can leave it off.
            Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Editor.WriteMessage(MessageNote + (AddCarrageReturn ? "\r\n" : ""));
        }
        /// <summary>
        /// Draws a debug line in model space. It does nothing and returns false unless
        /// OverrideDebugStatus is true; otherwise it returns true only after the transaction
        /// commits.
        /// </summary>
        public static bool AddLine(global::Autodesk.AutoCAD.Geometry.Point3d pt1, global::Autodesk.AutoCAD.Geometry.Point3d pt2, bool OverrideDebugStatus = false)
        {
            bool AddLineRet = default;
            if (!OverrideDebugStatus)
            {
                AddLineRet = false;
                return AddLineRet;
            }

            Database acDB = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
            // The transaction is disposed in the finally block below, so a failed append rolls
            // back instead of leaving a half-added line.
            Transaction acTrans = acDB.TransactionManager.StartTransaction();

            ObjectId acBlkTblRecId = acDB.BlockTableId;
            // The block table is reused only to look up the model space record id, which then
            // replaces the table id.
            acBlkTblRecId = ((BlockTable)acBlkTblRecId.GetObject(OpenMode.ForRead))[BlockTableRecord.ModelSpace];
            BlockTableRecord acBlkTblRec = (BlockTableRecord)acBlkTblRecId.GetObject(OpenMode.ForWrite);

            Line acLine = null;
            bool BoolRet = false;
            try
            {
                acLine = new Line(pt1, pt2);

                acBlkTblRec.AppendEntity(acLine);
                acTrans.AddNewlyCreatedDBObject(acLine, true);
                acTrans.Commit();
                BoolRet = true;
            }
            catch (Exception ex)
            {
                // Errors are shown to the user and swallowed, so callers see only the false
                // return.
                Interaction.MsgBox(ex.Message, MsgBoxStyle.Information, "Error in AddLine");
            }
            finally
            {
                acTrans.Dispose();
            }

            AddLineRet = BoolRet;
            return AddLineRet;
        }

        /// <summary>
        /// Draws a debug circle in model space on the world XY plane. Like AddLine, it returns
        /// false without drawing unless OverrideDebugStatus is true.
        /// </summary>
        public static bool AddCircle(global::Autodesk.AutoCAD.Geometry.Point3d pt1, double Radius, bool OverrideDebugStatus = false)
        {
            bool AddCircleRet = default;
            if (!OverrideDebugStatus)
            {
                AddCircleRet = false;
                return AddCircleRet;
            }

            Database acDB = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
            Transaction acTrans = acDB.TransactionManager.StartTransaction();

            ObjectId acBlkTblRecId = acDB.BlockTableId;
            var BlockRecord = (BlockTable)acBlkTblRecId.GetObject(OpenMode.ForRead);
            BlockTableRecord acBlkTblRec = (BlockTableRecord)BlockRecord[BlockTableRecord.ModelSpace].GetObject(OpenMode.ForWrite);

            Circle acLine = null;
            bool BoolRet = false;
            try
            {
                // The normal is fixed to +Z, so the circle always lies parallel to the world XY
                // plane whatever the view.
                acLine = new Circle(pt1, new Vector3d(0, 0, 1), Radius);

                acBlkTblRec.AppendEntity(acLine);
                acTrans.AddNewlyCreatedDBObject(acLine, true);
                acTrans.Commit();
                BoolRet = true;
            }
            catch (Exception ex)
            {
                Interaction.MsgBox(ex.Message, MsgBoxStyle.Information, "Error in Circle");
            }
            finally
            {
                acTrans.Dispose();
            }

            AddCircleRet = BoolRet;
            return AddCircleRet;
        }

        /// <summary>
        /// Adds DWG as a block without a reference to said block, and 
        /// sets the units in "Units" to what the 
        /// file was set to ("0" for unitless, "1" for inches, and "4" for mm)
        /// </summary>
        /// <param name="fileName">Path to the .dwg that should be used to define the block name (does use the first instance)</param>
        /// <param name="Units">0 = unitless, 1 = inches, 4 = mm </param>
        /// <returns>ObjectID of the block (this doesn't work with Advance Steel blocks (with metafiles)</returns>
        public static ObjectId InsertDwgAsBlock2(string fileName, ref int Units)
        {
            Database db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
            ObjectId blkdefId = ObjectId.Null;

            // The side database is built without a default drawing so ReadDwgFile can fill it, and
            // the using block frees it once its content has been copied.
            using (Database sourceDb = new Database(false, true))
            {
                sourceDb.ReadDwgFile(fileName, FileShare.Read, true, "");
                // Reads the whole file into memory and releases the file, so the source can be
                // closed before Insert copies from it.
                sourceDb.CloseInput(true);
                // Units is taken from the source file's INSUNITS before the insert, so it reflects
                // the symbol file and not the current drawing.
                Units = (int)sourceDb.Insunits;
                // The block name is the file name without its extension, which is the name
                // GetBlockName later checks with IsBlockNameExist.
                blkdefId = db.Insert(Path.GetFileNameWithoutExtension(fileName), sourceDb, true);
            }
            return blkdefId;
        }

        /// <summary>
        /// Gets the units of a block
        /// </summary>
        /// <param name="fileName">Path of the file to get the units from</param>
        /// <param name="Units">0 = unitless, 1 = inches, 4 = mm</param>
        public static void ExternalBlockScale(string fileName, ref int Units)
        {
            // Only the file's INSUNITS is used here. Model space is opened for write but never
            // changed, and committing keeps that open harmless.
            Database db = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument.Database;
            using (Transaction tr = db.TransactionManager.StartTransaction())
            {
                ObjectId blkdefId = ((BlockTableRecord)
                    ((BlockTable)tr.GetObject(
                        db.BlockTableId, OpenMode.ForRead))
                    [BlockTableRecord.ModelSpace].GetObject(OpenMode.ForWrite))
                    .ObjectId;

                using (Database sourceDb = new Database(false, true))
                {
                    sourceDb.ReadDwgFile(fileName,
                        FileShare.Read, true, "");
                    sourceDb.CloseInput(true);
                    Units = (int)sourceDb.Insunits;
                }
                tr.Commit();
            }
        }

        /// <summary>
        /// Finds the BlockID of a file name in the Advance Steel Library
        /// </summary>
        /// <param name="Value">File name ("MillHole.dwg") will choose the latest (only the one)
        /// Specific files need the directory name ("AdvSteelCreation31\ConnectionObjects2019\")</param>
        public static ObjectId GetBlockName(string Value)
        {
            // The symbol path is built from the Advance Steel DataPath setting. Value may carry
            // subfolders ahead of the file name.
            string FileName =
                    Autodesk.AdvanceSteel.ASSettings.ASSettingsHandler.Instance.GetValue(
                        @"HKEY_LOCAL_MACHINE\\Environment",
                        "DataPath", "").ToString()
                        + @"\Shared\Support\Symbols\" + Value;
            int Units = 0;
            ObjectId aBlockName = new ObjectId();
            // If the file is missing, the result stays a default (null) ObjectId and Units stays
            // 0.
            if (File.Exists(FileName))
            {
                // If the block already exists, its id is reused and only the units are reread from
                // the file, so the block is never inserted twice.
                if (!IsBlockNameExist(Path.GetFileNameWithoutExtension(Value), ref aBlockName,
                                ref Units))
                {
                    aBlockName = InsertDwgAsBlock2(FileName, ref Units);
                }
                else
                    ExternalBlockScale(FileName, ref Units);
            }
            return aBlockName;
        }

        /// <summary>
        /// Checks if the ObjectID is in the blocktable, and sets the Units of the block(not logical)
        /// </summary>
        /// <param name="BlockName">Name of the block (including file extension?)</param>
        /// <param name="BlockID">ID of the block associated with the blockName</param>
        /// <param name="Units">scale of the file (0 = UL, 1 = inch, 4 = mm), for mills studs etc</param>
        public static bool IsBlockNameExist(string BlockName, ref ObjectId BlockID,
            ref int Units)
        {
            Document Doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database db = Doc.Database;
            Editor ed = Doc.Editor;

            bool IsExist = false;
            BlockTable Block = null;
            try
            {
                // Uses Open/Close rather than a transaction, so the finally block must close the
                // table on every path.
                Block = db.BlockTableId.Open(OpenMode.ForRead) as BlockTable;
                if (null != Block)
                {
                    IsExist = Block.Has(BlockName);
                    if (IsExist)
                    {
                        BlockID = Block[BlockName];
                        // This reads INSUNITS of the database that owns the block table, that is
                        // the current drawing, not the block's source file.
                        Units = (int)Block[BlockName].Database.Insunits;
                    }
                }
            }
            catch
            {
                // Any failure in the lookup is reported and turns into a false return, leaving
                // BlockID and Units unchanged.
                ed.WriteMessage("\nInvalid block name.");
            }
            finally
            {
                if (null != Block)
                {
                    Block.Close();
                    Block.Dispose();
                }
            }

            bool BoolRet = IsExist;
            return BoolRet;
        }

        /// <summary>
        /// Creates a block in the blocktable with the given name and the objects contained as entities
        /// </summary>
        /// <param name="BlockName">name of the block</param>
        /// <param name="Point">point of the geometry that you are using</param>
        /// <param name="ListObjectID">List of the BLADEs to use in the block (usually one main bem)</param>
        public static ObjectId CreateBlock(string BlockName, Autodesk.AutoCAD.Geometry.Point3d Point,
                                                                List<ObjectId> ListObjectID)
        {
            Document Doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;
            Database db = Doc.Database;
            Editor ed = Doc.Editor;
            ObjectId BlockObId = ObjectId.Null;
            BlockTable bt = null;
            try
            {
                bt = db.BlockTableId.Open(OpenMode.ForRead) as BlockTable;
                BlockTableRecord btr = new BlockTableRecord();
                try
                {
                    btr.Name = BlockName;
                    // The new block is always tagged as millimeters with uniform scaling, whatever
                    // units the drawing itself uses.
                    btr.Units = UnitsValue.Millimeters;
                    btr.BlockScaling = BlockScaling.Uniform;
                    // The table is opened for read and upgraded only just before the add, so the
                    // write lock is held only as long as needed.
                    bt.UpgradeOpen();
                    BlockObId = bt.Add(btr);
                    int Index = ListObjectID.Count;
                    var Test = new ObjectIdCollection();
                    foreach (ObjectId item in ListObjectID)
                    {
                        // Null ids are skipped so AssumeOwnershipOf gets only real entities.
                        if (item != ObjectId.Null)
                            Test.Add(item);
                    }
                    // Moves the listed entities out of their current owner into the new block
                    // instead of copying them.
                    btr.AssumeOwnershipOf(Test);
                    // Index is the count before nulls are filtered out, so the reported number can
                    // be higher than the entities actually moved.
                    ed.WriteMessage("\nCreated block named \"{0}\" containing {1} entities.", BlockName, Index);
                }
                catch (Exception ex)
                {
                    ed.WriteMessage("\nError creating block \"{0}\": {1}", BlockName, ex.Message);
                }
                finally
                {
                    if (null != btr)
                    {
                        btr.Close();
                        btr.Dispose();
                    }
                }
            }
            catch
            {
            }
            finally
            {
                if (null != bt)
                {
                    bt.Close();
                    bt.Dispose();
                }
            }

            ObjectId ObIdRet = BlockObId;
            return ObIdRet;
        }

        /// <summary>
        /// Tells if the drawing is inches or not
        /// </summary>
        /// <param name="scaleFactor">How long the measurements should be scaled (in the 1500 cases, it is 1.0000 no matter what)</param>
        /// <returns>Is the file inches?</returns>
        public static bool IsImperialDwg(ref double scaleFactor)
        {
            Document doc = Autodesk.AutoCAD.ApplicationServices.Core.Application.DocumentManager.MdiActiveDocument;

            // Fix units based on the $INSUNITS value
            scaleFactor = UnitsConverter.GetConversionFactor(doc.Database.Insunits, UnitsValue.Millimeters);
            // Any factor other than exactly 1.0 counts as imperial, including meters or
            // centimeters.
            if (scaleFactor == 1.0)
            {
                return false;
            }
            else
            {
                return true;
            }
        }


    }
}
