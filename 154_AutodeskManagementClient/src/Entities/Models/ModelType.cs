/*
 * Workshared is the first member, so an unset ModelType reads Workshared.
 */
namespace Autodesk.Management.Client.Entities.Models;

public enum ModelType
{
    Workshared,
    NonWorkshared
}
