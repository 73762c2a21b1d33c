/*
 * Fills the IFC2X3 file header from the exporter's description and the project number, used as
 * author, plus fixed values for conformance level, implementation level, originating system and
 * authorization.
 */
using Autodesk.AdvanceSteel.CADAccess;
using Autodesk.AdvanceSteel.Modelling;
using EbInstanceModel;
using SchemaModel;

namespace IFCPlugin
{
    class HeaderIFC
    {   
        /// <summary>
        /// Initiates the fields for file header.
        /// </summary>
        /// <param name="filename">The name of the file.</param>
        /// <param name="ifcExport">Interface implementation of ExportObj function.</param>
        public static void CreateHeader(string filename, ObjectExport ifcExport)
        {
            // From FileDescription
            string DescriptionValue = ifcExport.GetDescription();
            int ConformanceLevelValue = 2;
            int ImplementationLevelValue = 1;

            // From FileName
            ProjectData projData = ProjectDataManager.GetProjectData();
            // The name-without-path field is always written empty.
            string NameWithoutPath = "";

            string AuthorValue = projData.GetData(ProjectData.eID.kProjectNumber);
            // Under auto-test the originating system is left empty.
            string OriginatingSystemValue = ContextIFC.Instance._bAutoTest ? "" : ConstantsIFC.originatingSystem;
            string AuthorizationValue = ConstantsIFC.authorization;            
            string IfcSchemaTemp = RegisteredSchema.IFC2X3.ToString();

            HeaderSection.SetHeader(DescriptionValue, ConformanceLevelValue, ImplementationLevelValue, filename, NameWithoutPath, AuthorValue, OriginatingSystemValue, AuthorizationValue, IfcSchemaTemp);

            // Auto-test also fixes the timestamp and clears the preprocessor version, so repeated
            // runs write identical headers.
            if (ContextIFC.Instance._bAutoTest)
            {
                HeaderSection.FileName.TIME_STAMP.Value = "2015-01-01T12:00:00";
                HeaderSection.FileName.PREPROCESSOR_VERSION.Value = null;
            }
        }
    }
}
