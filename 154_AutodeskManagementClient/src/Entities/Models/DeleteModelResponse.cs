/*
 * Result of DeleteModelAsync; it declares no members of its own beyond RestResponse.
 */
using Autodesk.Http;
namespace Autodesk.Management.Client.Entities.Models;

public class DeleteModelResponse : RestResponse
{
}
