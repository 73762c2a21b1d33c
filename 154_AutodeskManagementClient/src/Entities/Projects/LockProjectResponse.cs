/*
 * Result of LockProjectAsync; it declares no members beyond RestResponse.
 */
using Autodesk.Http;
namespace Autodesk.Management.Client.Entities.Projects;

public class LockProjectResponse : RestResponse
{
}
