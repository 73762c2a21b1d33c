/*
 * Declares an internal enum for wall, floor or no panel matching, hidden from the Dynamo library.
 */
using Autodesk.DesignScript.Runtime;

namespace AnalyticalAutomation
{
    [IsVisibleInDynamoLibrary(false)]
    enum AnalyticalPanelMatchingTypeEnum
    {
        Wall,
        Floor,
        None
    }
}
