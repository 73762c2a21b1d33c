// Stand-in for the CAD host's data-model API: ExternalDataType, a piece of external data an external-data server made.
namespace Autodesk.Revit.DB.ExternalData
{
    public class ExternalDataType : APIObject
    {
        /// <summary>The host-side proxy of this data, where the host handed one in.</summary>
        public dynamic m_proxy => getProxy();
    }
}
