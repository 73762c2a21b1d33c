/*
 * Creates the IfcSite entity with a new global id and the context's owner history, names it after
 * the project number from the project data, and registers it in the shared instance model. The
 * optional descriptive, geographic and address attributes are set to null, and the composition
 * type is ELEMENT.
 */
using System;

using Autodesk.AdvanceSteel.Modelling;

using IFC2X3;

namespace IFCPlugin
{
    class SiteIFC
    {
        /// <summary>
        /// Get the IfcSite entity
        /// Use normally only one IfcSite
        /// </summary>
        /// <param name="objectPlacement"></param>
        /// <returns>IfcSite</returns>
        public static IfcSite CreateSite(IfcObjectPlacement objectPlacement)
        {
            IfcSite ifcSite = new IfcSite();
            ifcSite.GlobalId = ContextIFC.Instance.GetIfcGloballyUniqueId(null);
            ifcSite.OwnerHistory = ContextIFC.Instance.IfcOwnerHistory;
            ProjectData projectData = ProjectDataManager.GetProjectData();
            // The site takes the project number, while the project setup names buildings after the
            // project name.
            string name = projectData.GetData(Autodesk.AdvanceSteel.Modelling.ProjectData.eID.PROJECT_NUMBER);

            // A null, empty or whitespace-only number (for example "  ") falls back to the name
            // "Site".
            if (String.IsNullOrWhiteSpace(name))
            {
                name = "Site";
            }
            ifcSite.Name = name;
            ifcSite.Description = null;
            ifcSite.ObjectType = null;
            ifcSite.ObjectPlacement = objectPlacement;
            ifcSite.Representation = null;
            ifcSite.LongName = null;
            ifcSite.CompositionType = IfcElementCompositionEnum.ELEMENT;
            ifcSite.RefLatitude = null; // see IFC documentation
            ifcSite.RefLongitude = null;
            ifcSite.RefElevation = null;
            ifcSite.LandTitleNumber = null;
            ifcSite.SiteAddress = null;

            EbInstanceModel.EarlyBindingInstanceModel.Add(ifcSite);

            return ifcSite;
        }
    }
}
