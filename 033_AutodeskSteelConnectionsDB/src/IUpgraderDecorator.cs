/*
 * Declares no members, so implementing it adds no behaviour.
 */
namespace Autodesk.SteelConnectionsDB
{
  internal interface IUpgraderDecorator
  {
  }
}
