/*
 * Exposes a geolocation base whose contents are returned as a JSON string.
 */
namespace Autodesk.FCC.Abstractions;

public interface IGeolocationBase
{
    string GetJson();
}
