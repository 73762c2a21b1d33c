// Stand-in for the CAD host's data-model API: ExtendedPropertiesLinkLoadContent, the content of an extended-properties link load.
namespace Autodesk.Revit.DB.ExternalData
{
    public class ExtendedPropertiesLinkLoadContent : ExternalResourceLoadContent
    {
        private ExtendedPropertiesLinkData m_data;

        public void SetExtendedPropertiesLinkData(ExtendedPropertiesLinkData data) => m_data = data;

        public ExtendedPropertiesLinkData GetExtendedPropertiesLinkData() => m_data;
    }
}
