/*
 * Writes the revision list as a semicolon-separated text file with fixed-width columns. CreateFile
 * creates or overwrites the file with a version line. Every other method reopens the file in
 * append mode, writes, and closes it, so CreateFile must come first. Output order follows call
 * order: project column header, project data, revision column header, then rows.
 */
using System;
using System.Collections.Generic;
using System.IO;

using Autodesk.AutoCAD.Runtime;
using Autodesk.AutoCAD.DatabaseServices;
using Autodesk.AutoCAD.ApplicationServices.Core;

using Autodesk.AdvanceSteel.DotNetRoots;
using Autodesk.AdvanceSteel.DotNetRoots.Units;
using Autodesk.AdvanceSteel.DocumentManagement;
using Autodesk.AdvanceSteel.DerivedDocuments;
using Autodesk.AdvanceSteel.Modelling;
using Autodesk.AdvanceSteel.Connection;
using Autodesk.AdvanceSteel.Geometry;


namespace AsToFabtrol
{
    class RevisionListExport
    {
        public void CreateFile(string exportPath)
        {
            string headerLine = "# Advance Steel FabTrol Drawing Revision List Version Number : 3.0";
            using (StreamWriter sw = new StreamWriter(exportPath))
            {
                sw.WriteLine(headerLine);
            }
        }
        public void WriteProjectInfos(string exportPath)
        {
            // The "# " prefix and the widths 20, 20, 20, 15 and 15 match the data line below,
            // which puts a space where the "#" is.
            string strRevHeadder0 = string.Format("{0} {1,-20};{2,-20};{3,-20};{4,-15};{5,-15}", "#", "Model Number", "Project Number", "Project Name", "Date", "Time");
            using (StreamWriter sw = new StreamWriter(exportPath, true))
            {
                sw.WriteLine(strRevHeadder0);
            }
        }
        public void WriteProjectData(string exportPath)
        {
            ProjectData data = ProjectDataManager.GetProjectData();
            string projName = ProjectDataExtension.GetProjectName(data);
            string projNumber = ProjectDataExtension.GetProjectNumber(data);
            // The model number is the current document's file name without its extension.
            string modelNumber = System.IO.Path.GetFileNameWithoutExtension(Application.DocumentManager.CurrentDocument.Name);
            string rev_Date, rev_Time;
            // These are the export time, not model data; the short date follows the current
            // culture.
            rev_Date = DateTime.Now.ToShortDateString();
            // The time of day is formatted 24-hour, for example 14:05:09.
            rev_Time = DateTime.Now.TimeOfDay.ToString(@"hh\:mm\:ss");
            string strRevHeadder1 = string.Format("{0} {1,-20};{2,-20};{3,-20};{4,-15};{5,-15}", " ", modelNumber, projNumber, projName, rev_Date, rev_Time);
            using (StreamWriter sw = new StreamWriter(exportPath, true))
            {
                sw.WriteLine(strRevHeadder1);
            }
        }
        public void WriteRevisionListInfoHeader(string exportPath)
        {
            string strRevHeadder2 = string.Format("{0} {1,-23};{2,-25};{3,-20};{4,-20};{5,-30};{6,-40};{7, -20}", "#", "Drawing Name", "Rev Num", "Rev Mark", "Rev Date", "Rev Text 1", "Rev Text 2", "Rev Text 3");
            using (StreamWriter sw = new StreamWriter(exportPath, true))
            {
                sw.WriteLine(strRevHeadder2);
                // A blank line separates the header from the first drawing row.
                sw.WriteLine();
            }
        }
        public void WriteRevisionListInfos(string exportPath, string revisionInfos)
        {
            using (StreamWriter sw = new StreamWriter(exportPath, true))
            {
                sw.WriteLine(revisionInfos);
            }
        }
        public void WriteEmptyLine(string exportPath)
        {
            using (StreamWriter sw = new StreamWriter(exportPath, true))
            {
                sw.WriteLine();
            }
        }
    }
}
