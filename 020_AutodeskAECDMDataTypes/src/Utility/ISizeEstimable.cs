/*
 * Lets implementers report an estimated size as an int; the unit of that size is not fixed here.
 */
namespace Autodesk.AECDM.DataTypes.Utility;
public interface ISizeEstimable
{
    int EstimateSize();
}
