/*
 * Holds string pairs for three events: order success, opening the order data panel, and converting
 * data to elements. Each waypoint and its attribute key end in the same segment.
 */
namespace OrderData.ADP
{
    internal class ADPConstants
    {
        public const string OrderDataSuccessWayPoint = "Rvt.OrderData.OrderSuccess";
        public const string OrderDataSuccessAttrKey = "Rvt.Attr.OrderSuccess";

        public const string OpenOrderDataPanelWaypoint = "Rvt.OrderData.OpenOrderDataPanel";
        public const string OpenOrderDataPanelAttrKey = "Rvt.Attr.OpenOrderDataPanel";

        public const string ConvertOrderDataWayPoint = "Rvt.OrderData.ConvertToElement";
        public const string ConvertOrderDataAttrKey = "Rvt.Attr.ConvertToElement";
    }
}
