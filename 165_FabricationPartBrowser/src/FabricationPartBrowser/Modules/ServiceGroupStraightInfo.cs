namespace FabricationPartBrowser.Modules
{
    /// <summary>
    /// When input group information for straight part view (part takeoff), also with flag about is or not product list,
    /// here mark product list with ServiceGroupInfo.GroupIndex = -1
    /// </summary>
    public class ServiceGroupStraightInfo
    {
        /// <summary>
        /// serviceId == -1 means invalide
        /// </summary>
        public int ServiceId { get; set; } = -1;
        /// <summary>
        /// groupIndex == -1 means invalide
        /// </summary>
        public int GroupIndex { get; set; } = -1;
        /// <summary>
        /// ConnectorProfileType.Invalid means invalid
        /// </summary>
        public Autodesk.Revit.DB.ConnectorProfileType ProfileType { get; set; } = Autodesk.Revit.DB.ConnectorProfileType.Invalid;
        /// <summary>
        /// if the service definition group is a product list
        /// </summary>
        public bool IsProductList { get; set; }
    }
}
